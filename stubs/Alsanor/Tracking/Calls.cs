// Stand-in for the namespace Alsanor.Tracking.Calls (maker's analytics client): src/ imports it but uses no type from it.
namespace Alsanor.Tracking.Calls
{
    internal static class CallsNamespace
    {
    }
}
