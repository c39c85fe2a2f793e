namespace Alsanor.Futurama
{
    /// <summary>
    /// Ids of pooled effects, set on each EffectView prefab. The code names no value yet.
    /// </summary>
    public enum EffectId
    {
    }
}
