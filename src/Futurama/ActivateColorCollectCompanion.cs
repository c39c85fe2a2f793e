/*
 * When the activated cell has a color, the positions of that color come from the
 * FindSolvableColors signal and every layer at each of them is hit. A lightning bolt effect then
 * runs from the activated item to those positions, their neighbors are hit in rainbow mode, and
 * the companion render phase begins. A colorless cell does nothing.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ActivateColorCollectCompanion : ActivateCompanion
    {

        [Inject]
        public HitAllLayersSignal hitAllLayers {
            get;
            set;
        }

        [Inject]
        public HitNeighborsSignal hitNeighbors {
            get;
            set;
        }

        [Inject]
        public ShowLightningBoltEffectSignal showLightningBoltEffectSignal {
            get;
            set;
        }

        [Inject]
        public FindSolvableColorsSignal findSolveableColors {
            get;
            set;
        }


        public override void Execute()
        {
            if (HasColor(activatedIndex))
            {
                Entity item = board.GetItemAt(LayerId.Items, activatedIndex);
                ColorId colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
                
                IDictionary<ColorId, IList<int>> colorDictionary = new Dictionary<ColorId, IList<int>>();
                // The handler of this signal fills the empty dictionary in place, and the lookups
                // below read the list stored under the activated item's color.
                findSolveableColors.Dispatch(colorDictionary, false);
                foreach (var i in colorDictionary[colorId])
                {
                    hitAllLayers.Dispatch(i, false);
                }
                
                // The cast only works if the handler stored a List<int> for this color.
                showLightningBoltEffectSignal.Dispatch(ItemEventId.ElectricBolt, item, (List<int>)colorDictionary[colorId], colorId);
                
                hitNeighbors.Dispatch(colorDictionary[colorId], false, HitNeighbors.Mode.Rainbow);
                ActivatedCompanion();
                EnterRenderCompanionActivation();

            }
        }
    }
}
