/*
 * Mediator bound to IAppView that adds nothing beyond the base Mediator behaviour.
 */
namespace Alsanor.Futurama
{
	public class AppMediator: Alsanor.Strange.Mediators.Mediator<IAppView>
	{
		public AppMediator ()
		{
		}
	}
}
