namespace Alsanor.Futurama
{
	/// <summary>
	/// Only the options that FindGemClustersSignal carries; nothing sends the signal, so the
	/// search itself is not here.
	/// </summary>
	public class FindGemClusters
	{
		public class Options
		{
		}
	}
}
