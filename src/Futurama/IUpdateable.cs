/*
 * Lets a type refresh its state from a JSON node.
 */
using Alsanor.Foundation.Json;


namespace Alsanor.Futurama
{
	public interface IUpdateable
	{
		void Update( JSONNode data );
	}
}
