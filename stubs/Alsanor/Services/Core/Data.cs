// Stand-in for the maker's SBS data records (Alsanor.Services.Core.Data): the serialized payload of a key-value bucket.
namespace Alsanor.Services.Core.Data
{
    public interface ISbsData
    {
        string Data { get; set; }
    }

    public class SbsRichData : ISbsData
    {
        public SbsRichData(string data)
            : this(data, 0)
        {
        }

        // Only a server would read the format version, and there is none.
        public SbsRichData(string data, int formatVersion)
        {
            Data = data;
        }

        public string Data { get; set; }
    }
}
