/*
 * Base for Facebook helpers that share the FacebookService and are ticked through Update with a
 * time value.
 */
namespace Alsanor.Futurama {
	public abstract class FacebookSubService {

		protected readonly FacebookService _facebookService = null;

		protected FacebookSubService(FacebookService facebookService) {
			_facebookService = facebookService;
		}

		public abstract void Update(float currentTime);
	}
}
