namespace Alsanor.Futurama
{
    /// <summary>
    /// A clip to play. The component id it sits under names the trigger, e.g.
    /// CId.PlaySoundAtLayerHit.
    /// </summary>
    public class PlaySound
    {
        public AudioId audioId;
    }
}
