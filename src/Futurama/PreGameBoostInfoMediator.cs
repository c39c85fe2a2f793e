/*
 * Builds the data for the pre-game boost info screen. For each boost in a fixed list it reads the
 * boost config and the user's unlock marker, then produces a localized title and description. A
 * still-locked boost gets texts that name its introduction level. The resulting array goes to the
 * view, and closing by button or back button raises "<screenId>!Close" only while input is
 * accepted.
 */
using Alsanor.Futurama;
using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

using Alsanor.Signals;

namespace Alsanor.Futurama
{
	public class PreGameBoostInfoMediator : ManagedMediator<IPreGameBoostInfoView>
	{
		/// <summary>
		/// Row data for one boost, handed to PreGameBoostInfoItemView.Setup.
		/// </summary>
		public class ViewData
		{
			public BoostType type { get; set; }
			public string title { get; set; }
			public string description { get; set; }
            public bool locked { get; set; }
		}

		/// <summary>
		/// Sets the display order: entry i here becomes viewData[i] and is shown by the i-th item
		/// view.
		/// </summary>
		static BoostType[] _boostShown = new BoostType[]
		{
			BoostType.SuperDroneBulletBombRainbow, BoostType.PrechargeCompanion, BoostType.ColorSort,
		};

		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public IUser user { get; set; }

        protected override void WireUp()
		{
			view.onClose += OnClose;
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText ("ui_pre_game_boost_info_title");

			// The array always has one slot per listed boost, whatever the config contains.
			var items = new ViewData[_boostShown.Length];
			for (int i = 0, count = _boostShown.Length; i < count; i++) {
				BoostType t = _boostShown [i];
                if (boostsConfig.boosts.ContainsKey(t))
                {
                    BoostConfig boostConfig = boostsConfig.boosts[t];
                    // A boost counts as locked when the user's progress marker for its unlock is
                    // not set.
                    var viewData = new ViewData
                    {
                        type = t,
                        locked = !user.progressMarkers.IsSet(ProgressMarkerHelper.GetMarkerForBoostUnlocked(t))
                    };
                    // Unlocked boosts use keys built from the enum name, for example
                    // "boosts_info_title_ColorSort". Locked boosts use a shared key formatted with
                    // the config's introductionLevel.
                    viewData.title = !viewData.locked ? localizationService.GetText ("boosts_info_title_" + t) : localizationService.GetText ("ui_pre_game_boost_info_locked_title", boostConfig.introductionLevel);
                    viewData.description = !viewData.locked ? localizationService.GetText ("boosts_description_" + t) : localizationService.GetText ("ui_pre_game_boost_info_locked_description", boostConfig.introductionLevel);
                    items [i] = viewData;
                }
                else
                {
                  // A boost missing from the config still gets an empty ViewData, so every slot is
                  // filled; its title and description stay unset.
                  Log.Warning("Could not find boost in boost config " + t, "");
                  items [i] = new ViewData();
                }
			}
			// The data is assigned before Refresh, which reads it.
			view.viewData = items;
			view.Refresh ();
		}

		void OnClose()
		{
			// The back button also routes through here, so on that path the input check runs both
			// in OnBackButtonPressed and again here.
			IfAcceptingInput (() => managedViewEvent.Dispatch (_screenId + "!Close"));
		}

		protected override void OnBackButtonPressed()
		{
            IfAcceptingInput(OnClose);
		}

	}
}
