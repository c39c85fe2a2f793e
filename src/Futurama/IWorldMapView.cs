/*
 * Declares the world map view. The mediator sets the content path, flight animation, level nodes,
 * friends and unlock flags, and Init receives the world id, index and ship skin. The view reports
 * level clicks, the ship reaching its target, load completion, and moves to the next or previous
 * world.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;


namespace Alsanor.Futurama
{
	public interface IWorldMapView : IWireableView
	{
        event Action<int> onLevelClicked;
		event Action onShipReachedTarget;
		event Action onWorldMapLoadComplete;
		event Action onNextWorldReached;
		event Action onPreviousWorldReached;

		string worldContentPath { get; set; }
		WorldMapView.FlightAnimation flightAnimation { get; set; }
		bool nextWorldIsUnlocked { get; set; }
		int startLevel { get; set; }
		int highestPlayableLevel { get; set; }
		bool levelJustGotWon { get; set; }
        /// <summary>
        /// Write-only, so the mediator cannot read back whether input is enabled.
        /// </summary>
        bool inputEnabled { set; }
		LevelNodeVO[] levelNodeVOs { get; set; }
		bool showSpaceship { get; set; }
		List<FriendProgressData> friendsData { get; set; }
		float flightAnimationDelay { set; }
        bool isAnimatingUnlock { get; set; }

		void Init( string worldId, int worldIndex, ShipId shipSkin );
		void SetOrientation( UnityEngine.ScreenOrientation orientation );
	}
}
