// Stand-in for the namespace Sbs.Core.User (SBS back-end client library): src/ imports it but uses no type from it.
namespace Sbs.Core.User
{
    internal static class SbsCoreUserNamespace
    {
    }
}
