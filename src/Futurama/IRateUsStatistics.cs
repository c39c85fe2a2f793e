/*
 * Read-write count of rounds in the current session.
 */
namespace Alsanor.Futurama
{
   public interface IRateUsStatistics
   {
      int roundsInCurrentSession { get; set; }
   }
}
