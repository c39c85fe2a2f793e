/*
 * Stores the configVersion integer, overwritten from the JSON node each time Update is called.
 */
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class General : IGeneral, IUpdateable
	{
		public General()
		{
		}

		public int configVersion { get; private set; }

		public void Update(JSONNode data)
		{
			configVersion = data.GetInt("configVersion");
		}
	}
}
