/*
 * Moves a hand sprite from its position at Init to a target point after a delay, optionally
 * several times. Init reads the target, timing and repeat count, and sets secondsUntilRemove so
 * that the base class removes the effect afterwards. It then chooses the sprite for the given
 * character and starts the Move coroutine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class SwipeEffectView : EffectView
    {
        [System.Serializable]
        public class CharacterHandSetting
        {
            public CharacterId character;
            public Sprite sprite;
        }
        public CharacterHandSetting[] handSettings;

        public SpriteRenderer handRenderer;

        private Vector3 startPosition;
        private Vector3 targetPosition;
        private int repeats;

        public override void Init(IDictionary<string, object> options)
        {
            //Make sure the position value has been added.
            if (options.ContainsKey("targetPosition"))
            {
                //Make sure this is a Vector3 type. All we have to do
                //is cast this variable to the target's type.
                Vector3 target = (Vector3)((Vector2)options["targetPosition"]);

                // When "targetPosition" is present, "duration", "playDelay" and "repeats" must
                // also be present, boxed as float, float and int, or the lookups and unboxing
                // throw.
                duration = (float)options["duration"];
                float playDelay = (float)options["playDelay"];
                // With a delay of 0.5 and a duration of 1, removal comes 2.5 seconds after Run.
                secondsUntilRemove = playDelay + duration + 1.0f;
                repeats = (int)options["repeats"];

                startPosition = transform.position;
                targetPosition = target;

                SetHandSprite(options);

                StartCoroutine(Move(playDelay));
            }
        }

        public void SetHandSprite(IDictionary<string, object> options)
        {
            if (options.ContainsKey("character"))
            {
                // The value is unboxed as int first and then converted. The first matching setting
                // wins, and no match leaves the sprite as it is.
                CharacterId character = (CharacterId)(int)options["character"];
                foreach (CharacterHandSetting s in handSettings)
                {
                    if (s.character == character)
                    {
                        handRenderer.sprite = s.sprite;
                        break;
                    }
                }
            }
        }

        System.Collections.IEnumerator Move (float playDelay)
        {
            yield return new UnityEngine.WaitForSeconds (playDelay);
            float r = 0f;
            int iteration = 1;
            WaitForEndOfFrame loopDelay = new WaitForEndOfFrame();
            while (r < 1f)
            {
                r += Time.deltaTime / duration;
                if (r >= 1f)
                {
                    // With repeats set to 2, the first pass reaches r >= 1 with iteration 1, so r
                    // snaps back to 0 and the hand jumps to the start. The second pass ends at r =
                    // 1, placing the hand on the target before the loop exits. A repeats of 0 or 1
                    // gives a single pass.
                    r = iteration < repeats ? 0 : 1;
                    ++iteration;
                }
                transform.position = Vector3.Lerp(startPosition, targetPosition, r);
                yield return loopDelay;
            }
        }
    }
}
