namespace Alsanor.Futurama
{
    /// <summary>
    /// What EatItemSignal carries when the Nibblonian eats an item.
    /// </summary>
    public class EatItemOptions
    {
    }
}
