namespace Alsanor.Futurama
{
    /// <summary>
    /// The kind of UI root a screen is shown in. None means no root.
    /// </summary>
    public enum UIScreenTypeId
    {
        None,
        UGUI
    }
}
