namespace Alsanor.Futurama
{
    /// <summary>
    /// The alpha a view fades to, over tweenTime seconds.
    /// </summary>
    public class Opacity
    {
        public float alpha;
        public float tweenTime;
    }
}
