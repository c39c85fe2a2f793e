/*
 * Declares the UI screen state machine loaded from JSON. It holds screens keyed by id,
 * transitions, a default final state, a screen stack with its history, and root views. GetScreenId
 * and GetViewState resolve screens, and automatic transitions can be turned on or off.
 */
using System;
using System.Collections.Generic;

using MMExtension;
using Alsanor.Foundation.Json;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;


namespace Alsanor.Futurama
{
	public interface IUIFlow : IUpdateable
	{
		IDictionary<String,UIScreen> screens { get; }
		IList<UITransition> transitions { get; }
		String defaultFinalState { get; }
		String screenStack { get; set; }
		List<string> screenStackHistory { get;}
		IUIRootView[] uiRootViews { get; set; }
		Boolean autoTransitionsEnabled { get; set; }

		String GetScreenId( String prefabId );
		String GetEventFinalState( String eventId );
		UIFlow.ViewState GetViewState( String screenId );
		void Add( JSONNode data );
		IUIRootView GetRootView( UIScreenTypeId type );
	}
}
