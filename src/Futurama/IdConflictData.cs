/*
 * Data holder with one settable int, a global level index, and no logic.
 */
namespace Alsanor.Futurama
{
    public class IdConflictData
    {
        public int newIdGlobalLevelIndex
        {
            get;
            set;
        }
    }
}
