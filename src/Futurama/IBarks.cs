/*
 * Returns a Bark for a world and level, chosen after a win by star count, after a loss, or after a
 * cancel.
 */
namespace Alsanor.Futurama
{
    public interface IBarks
    {
        Bark GetWinBark(int world, int level, int starCount);
        Bark GetLoseBark(int world, int level, bool isClose);
        Bark GetCancelBark(int world, int level);
    }
}
