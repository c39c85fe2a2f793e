// Stand-in for Facebook.MiniJSON (the JSON helper shipped with the Facebook SDK for Unity): Json.Serialize writes dictionaries, lists and plain values as JSON.
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}
