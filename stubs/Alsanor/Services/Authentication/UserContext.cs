// Stand-in for the maker's SBS sign-in data (Alsanor.Services.Authentication): who the signed-in user and device are.
namespace Alsanor.Services.Authentication
{
    public class UserContext
    {
        public UserContext(string userId, string deviceId)
        {
            user_id = userId;
            device_id = deviceId;
        }

        public string user_id { get; private set; }

        public string device_id { get; private set; }
    }
}
