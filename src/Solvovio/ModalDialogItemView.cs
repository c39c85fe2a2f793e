/*
 * Single modal dialog item that shows a character speaking on the left or right. Setting the
 * direction picks the active side panel, and SetCharacter then loads an animated character,
 * applying an optional skin and expression, or falls back to a sprite. After that it poses the
 * item at the start of the intro clip. Show plays the intro clip for the direction and then the
 * looping active clip, and Finish plays the matching out clip.
 */
using UnityEngine;
using System.Collections;
using Spine;
using EventType = Alsanor.Solvovio.AudioEvent.EventType;
using TMPro;
using UnityEngine.UI;
using Alsanor.Utils;
using Animation = UnityEngine.Animation;

namespace Alsanor.Solvovio
{
    public class ModalDialogItemView : MonoBehaviour
    {
        private ModalView.ModalDirection _direction;
        public ModalView.ModalDirection direction
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;

                // Only one side panel is ever active. Any direction other than left uses the right
                // panel.
                leftDirectionPanel.gameObject.SetActive(false);
                rightDirectionPanel.gameObject.SetActive(false);

                activeDirection = _direction == ModalView.ModalDirection.left ? leftDirectionPanel : rightDirectionPanel;

                activeDirection.gameObject.SetActive(true);
            }
        }
        
        public ModalDialogDirectionItem leftDirectionPanel;

        public ModalDialogDirectionItem rightDirectionPanel;

        private ModalDialogDirectionItem activeDirection;
        
        public void Show()
        {
            gameObject.SetActive(true);
            // The active panel is reactivated here because SetSkeletonState deactivates it after
            // choosing the expression.
            activeDirection.gameObject.SetActive(true);

            StartCoroutine(AnimateIN());
        }

        IEnumerator AnimateIN()
        {
            activeDirection.Activate();
            // Clip names come from the enum name, for example "modal_in_left". After 0.5 s the
            // item switches to the looping active clip.
            GetComponent<Animation>().Play("modal_in_"+_direction);
            yield return new WaitForSeconds(0.5f);
            GetComponent<Animation>().Play("modal_active");
        }

        public void SetSpeechbubbleText(string text)
        {
            activeDirection.SetSetSpeechbubbleTextText(text);
        }

        public void SetCharacter(string character, string characterTranslation, string expression, string skin)
        {
            // Character keys may be pseudonyms; assets are loaded under the resolved name.
            var realCharacter = CharacterPseudonymHelper.GetRealName(character);
            
            Log.Info(" -- MODAL: " + character + "("+realCharacter+") :: " + expression);

            activeDirection.SetCharacterName(characterTranslation);

            var animatedCharacter = LoadAnimatedCharacter(realCharacter);
            if (animatedCharacter != null)
            {
                activeDirection.SetCharacter(animatedCharacter);
                var skeletonAnimation = animatedCharacter.GetComponent<SkeletonAnimation>();
                if (skeletonAnimation != null)
                {
                    if (!string.IsNullOrEmpty(skin))
                    {
                        // A missing skin is logged instead of aborting character setup.
                        try
                        {
                            skeletonAnimation.skeleton.SetSkin(skin);
                        }
                        catch
                        {
                            Log.ErrorFormat("CHARACTER: Skin {0} not found", skin);
                        }
                    }
                    StartCoroutine(SetSkeletonState(skeletonAnimation, expression));
                }
            }
            else
            {
                // Falls back to a static sprite when no animated character could be loaded.
                Destroy(animatedCharacter);
                SetupCharacterSprite(realCharacter);
            }

            // Samples the intro clip at 1% with the state enabled only for the sample, posing the
            // item at the start of its intro before Show plays it.
            var anim = GetComponent<Animation>();
            anim.playAutomatically = false;
            var state = anim["modal_in_" + _direction];
            state.normalizedTime = 0.01f;
            state.enabled = true;
            state.weight = 1;
            anim.Sample();
            state.enabled = false;
        }

        GameObject LoadAnimatedCharacter(string name)
        {
            // A PrefabService on the object tagged Services is preferred, and its result is
            // returned as is, even when null; only without that service is the prefab loaded from
            // Resources and instantiated.
            var servicesGO = GameObject.FindGameObjectWithTag("Services");
            if (servicesGO != null)
            {
                var prefabService = servicesGO.GetComponent<PrefabService>();
                if (prefabService != null)
                {
                    // The name's first letter is uppercased to build the path, for example "hero"
                    // gives "Prefabs/Characters/Hero".
                    return prefabService.GetInstance(string.Format("Prefabs/Characters/{0}",name.UppercaseFirst()));
                }
            }
            var prefab = Resources.Load<GameObject>( string.Format("Prefabs/Characters/{0}",name.UppercaseFirst()));
            if (prefab != null)
            {
                return Instantiate(prefab);
            }
            return null;
        }

        IEnumerator SetSkeletonState(SkeletonAnimation skeletonAnimation, string expression)
        {
            // Waits 0.1 s before reading the skeleton's animations.
            yield return new WaitForSeconds(0.1f);
            var animations = skeletonAnimation.skeleton.data.Animations;

            if (string.IsNullOrEmpty(expression))
                expression = "default";

            // The first animation whose lowercased name contains the expression loops on track 0;
            // an expression of "happy" matches an animation named "happy_1".
            foreach (var animation in animations)
            {
                if (animation.Name.ToLower().Contains(expression))
                {
                    Debug.Log("Set Expression: " + expression);
                    skeletonAnimation.state.SetAnimation(0, animation, true);
                    activeDirection.gameObject.SetActive(false);
                    yield break;
                }
            }

            // With no match the character falls back to the "default_1" animation.
            skeletonAnimation.AnimationName = "default_1";

            activeDirection.gameObject.SetActive(false);
        }

        void SetupCharacterSprite(string character)
        {
            var sprite = GetSpriteWithName(character);

            if (sprite != null)
            {
                activeDirection.SetCharacter(sprite);
            }
            else
            {
                // Without a sprite the panel keeps whatever image it already had.
                Log.Warning("Couldn't find Character: " + character, string.Empty);
            }
        }

        public void SetInactive()
        {
            activeDirection.SetInactive();
        }

        public void Finish()
        {
            GetComponent<Animation>().Play("modal_out_"+_direction);
        }
        //--------- RESOURCE SPRITES ------------
        Sprite GetSpriteWithName(string characterName)
        {
            characterName = CharacterPseudonymHelper.GetRealName(characterName);

            var sprite = Resources.Load<Sprite>(PrefabAssetPath.CharacterSpriteAssetPath(characterName));
            return sprite;
        }
    }
}
