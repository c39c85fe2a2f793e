/*
 * Signal carrying an ItemEventId, an Entity, an index list and a ColorId.
 */
using System.Collections.Generic;

using strange.extensions.signal.impl;

using Entitas;

namespace Alsanor.Futurama
{

	public class ShowLightningBoltEffectSignal
	      : Signal<ItemEventId, Entity, List<int>, ColorId>
	{

	}

}
