/*
 * Gives a Facebook user's id, name and image id, whether they play and whether they are the local
 * player, and a request timer per request type.
 */
namespace Alsanor.Futurama
{
    public interface IFacebookUser : IUserBase
    {
        string facebookId { get; }
        string name { get; }
        bool isPlayingGame { get; }
        string imageId { get; }

        bool isLocalPlayer { get; }

        int GetRequestTimer(string requestType);
    }
}
