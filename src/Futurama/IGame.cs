/*
 * Read-write game flags loaded, starting and wonBannerFinished, plus a Reset call.
 */
namespace Alsanor.Futurama
{
    public interface IGame
    {
        bool loaded { get; set; }
        bool starting { get; set; }
        bool wonBannerFinished { get; set; }

        void Reset();
    }
}
