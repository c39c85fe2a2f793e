/*
 * Holds a settable world and level pair for the fake friends' progress.
 */
namespace Alsanor.Futurama
{
    public interface IFakeFriends
    {
        WorldLevelPair worldLevelProgress { get;set; }
    } 
} //end namespace
