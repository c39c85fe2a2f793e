namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// The cross-promotion interstitial slot, on its own ad unit, with no native screen.
	/// </summary>
	public class HeadlessCrosslinkingInterstitialsService : HeadlessInterstitialsService, ICrosslinkingInterstitialsService
	{
		protected override string adUnitId
		{
			get { return "YOUR_CROSSLINK_PHONE_AD_UNIT_ID"; }
		}

		public IUser user { set; private get; }
	}
}
