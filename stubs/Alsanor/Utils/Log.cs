// Stand-in for Alsanor.Utils.Log (the maker's utilities): the same logger as Alsanor.Log, under the name that files in or importing Alsanor.Utils reach.
namespace Alsanor.Utils
{
    /// <summary>
    /// Inherits every member of Alsanor.Log.
    /// </summary>
    public class Log : global::Alsanor.Log
    {
        Log()
        {
        }
    }
}
