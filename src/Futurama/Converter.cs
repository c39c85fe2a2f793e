using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// What a converter turns items into: item type codes, with one weight per code in the same
    /// order.
    /// </summary>
    public class Converter
    {
        public List<string> products;
        public List<int> productWeights;
    }
}
