/*
 * Links a time ticker with the frame and slow update signals.
 */
using UnityEngine;


namespace Alsanor.Futurama
{
	public interface ITickService
	{
		ITimeTicker timeTicker { set; }
		FrameUpdateSignal frameUpdateSignal { get; set; }
		SlowUpdateSignal slowUpdateSignal { get; set; }
	}
}
