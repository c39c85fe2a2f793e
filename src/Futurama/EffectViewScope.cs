namespace Alsanor.Futurama
{
    /// <summary>
    /// The scope of an EffectView, set on its prefab. The code names no value yet.
    /// </summary>
    public enum EffectViewScope
    {
    }
}
