using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Tells which build environment the app was built for. No build pipeline stamps one on this
    /// build, so it reads Unknown, which ConfigService treats like a CI build.
    /// </summary>
    public static class BuildEnvironmentService
    {
        public static BuildEnvironmentTypeId type
        {
            get { return BuildEnvironmentTypeId.Unknown; }
        }

        /// <summary>
        /// Adds the build environment to the base parameters of every tracked event.
        /// </summary>
        public class TrackingParameterProvider : Alsanor.Tracking.IParameterProvider
        {
            public void AddParametersTo(Dictionary<string, object> parameters)
            {
                parameters["env"] = type.ToString();
            }
        }
    }
}
