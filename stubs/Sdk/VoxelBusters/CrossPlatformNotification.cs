// Stand-in for VoxelBusters' Cross Platform Native Plugins (VoxelBusters.NativePlugins): the notification type that HelpshiftService reads.
namespace VoxelBusters.NativePlugins
{
    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }

        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }

            public string Tag { get; set; }
        }
    }
}
