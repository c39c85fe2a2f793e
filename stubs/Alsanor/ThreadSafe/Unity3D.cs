// Stand-in for Alsanor.ThreadSafe's Unity hooks (Unity3D, MainThreadDispatcher, NativeHelpers, DeviceInformation): with no engine and one thread, setup has nothing to attach to.
using System;

namespace Alsanor.ThreadSafe
{
    /// <summary>
    /// Init and AttachMainThreadComputationQueue hook the library into Unity's main loop on a
    /// device. Here the program runs on one thread, so there is nothing to attach.
    /// </summary>
    public static class Unity3D
    {
        public static void Init()
        {
        }

        public static void AttachMainThreadComputationQueue()
        {
        }
    }

    public static class MainThreadDispatcher
    {
        public static void Init()
        {
        }
    }

    public static class NativeHelpers
    {
        /// <summary>
        /// The machine's boot time in Unix epoch seconds.
        /// </summary>
        public static long GetBootTime()
        {
            return Time.EpochTime(DateTime.UtcNow.AddMilliseconds(-System.Environment.TickCount64));
        }
    }

    /// <summary>
    /// Track sends the device's details to tracking on a device; there is no device or tracking
    /// server here, so it sends nothing.
    /// </summary>
    public static class DeviceInformation
    {
        public static void Track()
        {
        }
    }
}

namespace Alsanor.ThreadSafe.Attributes
{
    // Stand-in namespace: src imports it but uses no attribute from it.
    internal static class AttributesNamespace
    {
    }
}

namespace Alsanor.ThreadSafe.Collections
{
    // Stand-in namespace: src imports it but uses no type from it.
    internal static class CollectionsNamespace
    {
    }
}
