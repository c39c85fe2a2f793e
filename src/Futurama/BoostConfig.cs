namespace Alsanor.Futurama
{
    /// <summary>
    /// One boost's configuration: where it is used, the global level that introduces it, how many
    /// are gifted, and the packages it is sold in.
    /// </summary>
    public class BoostConfig
    {
        /// <summary>
        /// A number of boosts for a price in currency. The discount is a percentage; 0 shows no
        /// badge.
        /// </summary>
        public struct Package
        {
            public int amount { get; set; }
            public int price { get; set; }
            public int discount { get; set; }
        }

        public BoostType type { get; set; }
        public BoostContext context { get; set; }
        public int introductionLevel { get; set; }
        public int giftAmount { get; set; }
        public Package[] packages { get; set; }
    }
}
