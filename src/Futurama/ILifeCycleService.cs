/*
 * App life-cycle tracker: state and lastBackgroundDurationSeconds are read-only, mode and
 * hasCrashedDuringLastSession are writable, and the background and awake signals are settable.
 */
using UnityEngine;

namespace Alsanor.Futurama
{	
	public interface ILifeCycleService
	{		
		AwakeFromBackgroundSignal awakeFromBackgroundSignal { get; set; }
        GoToBackgroundSignal goToBackgroundSignal { get; set; }
		LifeCycleService.State state { get; }
		LifeCycleService.Mode mode { get; set; }
		int lastBackgroundDurationSeconds { get; }
		bool hasCrashedDuringLastSession { get; set; }		
	}
}
