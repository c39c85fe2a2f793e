/*
 * Recolors a straight run of board items that starts at the activated cell and goes south, one
 * step at a time, and gives each recolored item a tinted hit effect and a sound. It plugs into the
 * ink base flow: the base Execute calls CollectIndices once, then GetStepDelay and AddEffect for
 * each item it recolors. The override of Execute only adds a camera shake before handing over to
 * the base class.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama {
    public class ActivateColorBucketCompanion : ActivateInkBaseCompanion {
        const float BASE_DELAY = 0.3f;
        const float EFFECT_HIT_DELAY = 0.25f;
        const float CAMERA_SHAKE_DURATION = 0.15f;


        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public TriggerCameraShakeSignal triggerCameraShake { get; set; }

        public override void Execute() {
            triggerCameraShake.Dispatch(EFFECT_HIT_DELAY, CAMERA_SHAKE_DURATION);
            base.Execute();
        }

        protected override IList<int> CollectIndices(int activatedIndex) {
            List<int> indices = new List<int>();
            CollectInDirection(activatedIndex, BoardNeighbors.SOUTH, indices);
            return indices;
        }

        protected void CollectInDirection(int start, int direction, IList<int> indices) {
            // Follows the south neighbor chain until GetNeighborIndex returns a negative index.
            // The start cell is the first entry, and the Contains check keeps each index only
            // once.
            for(int i = start; i >= 0; i = board.GetNeighborIndex(i, direction)) {
                if(indices.Contains(i) == false) {
                    indices.Add(i);
                }
            }
        }

        protected override float GetStepDelay(int stepIndex) {
            // Delay grows linearly with the step. For example, step 2 with a step duration of 0.1
            // gives 0.2 + 0.25 + 0.3 = 0.75 seconds.
            return settings.view.colorBucketStepDuration * stepIndex + EFFECT_HIT_DELAY + BASE_DELAY;
        }

        protected override void AddEffect(Entity item, ColorId colorId) {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEventData = new ItemEvents.Event {
                id = ItemEventId.ColorBucketEffect
            };
            itemEventData.options["color"] = colors.GetColor(colorId);
            itemEventData.AddBaseDelay(item);
            // Moves the effect EFFECT_HIT_DELAY ahead of the item's base delay; the sound below
            // reuses this shifted value.
            itemEventData.delay -= EFFECT_HIT_DELAY;
            itemEvents.events.Add(itemEventData);

            float realDelay = itemEventData.delay;
            audioService.Play(AudioId.CharacterIndividualAction, level.characterId, -1, realDelay, 0f);
        }
    }
}
