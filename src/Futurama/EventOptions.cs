namespace Alsanor.Futurama
{
    /// <summary>
    /// Type-specific settings of a timed event. Event types without settings get this base.
    /// </summary>
    public class EventOptions
    {
        /// <summary>
        /// Returns these options as the given options type, or null if they are of another type.
        /// </summary>
        public T As<T>() where T : EventOptions
        {
            return this as T;
        }
    }
}
