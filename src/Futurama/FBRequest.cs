using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A Facebook app request sent to the player. Its content is the Graph API object: "data"
    /// holds the JSON the sender attached, with the request "type", and "from" the sender's "id"
    /// and "first_name".
    /// </summary>
    public class FBRequest
    {
        public FBRequest(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }

        public IDictionary<string, object> content { get; set; }

        /// <summary>
        /// Empty when the request carries no data or no type.
        /// </summary>
        public string type
        {
            get
            {
                object data;
                if (content == null || !content.TryGetValue("data", out data) || string.IsNullOrEmpty(data as string))
                {
                    return string.Empty;
                }
                JSONNode node = JSON.Deserialize((string)data);
                return node == null ? string.Empty : node.GetString("type", string.Empty);
            }
        }

        public string senderId
        {
            get { return GetSenderValue("id"); }
        }

        public string senderName
        {
            get { return GetSenderValue("first_name"); }
        }

        private string GetSenderValue(string key)
        {
            object from;
            object value;
            if (content != null && content.TryGetValue("from", out from))
            {
                var sender = from as IDictionary<string, object>;
                if (sender != null && sender.TryGetValue(key, out value) && value != null)
                {
                    return value.ToString();
                }
            }
            return string.Empty;
        }
    }
}
