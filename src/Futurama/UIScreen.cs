namespace Alsanor.Futurama
{
    /// <summary>
    /// One screen of the UI flow, keyed by its id in IUIFlow.screens.
    /// </summary>
    public class UIScreen
    {
    }
}
