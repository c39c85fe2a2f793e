namespace Alsanor.Futurama
{
    /// <summary>
    /// Item colours. Color0 to Color5 are 0 to 5, since views index their colour sprites by the
    /// value and level files name a colour by its digit ("Color" + digit). None means no colour,
    /// Random one still to be picked, and Attack is the attack drone's own colour.
    /// </summary>
    public enum ColorId
    {
        Color0 = 0,
        Color1,
        Color2,
        Color3,
        Color4,
        Color5,
        None,
        Random,
        Attack
    }
}
