/*
 * Declares the pre-level start screen view. The mediator fills in stars, a target, objectives, the
 * character, world, boss, event sticker and collectibles, and listens for start and cancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;


namespace Alsanor.Futurama
{
	public interface IStartView : IWireableView
	{
		event Action onStart;
		event Action onCancel;

		float collectionShowDuration { set; }
		string titleText { set; }
		string buttonText { set; }
		string faceBookDescriptionText { set; }

		void SetStars( int stars );
		void SetFriendTargetScore( Sprite sprite, string text );
		void SetStarTarget( int currentStars, string text );
		void SetNoTarget();
		void SetObjectives( List<ObjectiveProgress> objectives, string description );
		void SetCharacter( string name, string nameTranslation, string skin );
		void SetWorld( string world );
		void SetBossCharacter( string bossCharacter, string nameTranslation );
		void SetFacebookButtonActive( bool active );
		void SetEventSticker( EventTypeId eventId );
		/// <summary>
		/// endTime is a DateTime here, while IUser keeps its timestamps as Int32 values.
		/// </summary>
		void SetCollectiblesState( bool active, System.DateTime endTime );
		void InitCollectibles( CollectiblesProgressView.ViewData data, IAudioService audioService );
	}
}
