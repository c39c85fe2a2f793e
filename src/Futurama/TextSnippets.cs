/*
 * Holds a composite format string for a progress pair; formatting 3 and 10 gives "3/10".
 */
namespace Alsanor.Futurama
{
	public class TextSnippets
	{
		//progress X/Y
		public const string X_OF_Y = "{0}/{1}";
	}
}
