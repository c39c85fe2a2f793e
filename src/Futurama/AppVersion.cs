namespace Alsanor.Futurama
{
    /// <summary>
    /// Compares app versions written as dot-separated numbers, such as "1.8.2".
    /// </summary>
    public static class AppVersion
    {
        /// <summary>
        /// Returns -1, 0 or 1 as a is below, equal to or above b. Parts are compared as numbers
        /// from the left; a missing or non-numeric part counts as 0, so "1.8" equals "1.8.0".
        /// </summary>
        public static int Compare(string a, string b)
        {
            string[] partsA = a.Split('.');
            string[] partsB = b.Split('.');
            int count = System.Math.Max(partsA.Length, partsB.Length);

            for (int i = 0; i < count; i++)
            {
                int partA = i < partsA.Length ? ParsePart(partsA[i]) : 0;
                int partB = i < partsB.Length ? ParsePart(partsB[i]) : 0;

                if (partA != partB)
                {
                    return partA < partB ? -1 : 1;
                }
            }

            return 0;
        }

        private static int ParsePart(string part)
        {
            int value;
            return int.TryParse(part, out value) ? value : 0;
        }
    }
}
