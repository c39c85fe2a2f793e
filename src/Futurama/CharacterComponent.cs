/*
 * Shows a character either as a static UI sprite or as a Spine skeleton prefab placed under a
 * container. SetCharacter is the entry point: it destroys the previous Spine instance, remembers
 * the expression, sets the name label, maps the given name through CharacterPseudonymHelper, and
 * then chooses a path from the animated flag. The animated path falls back to the static sprite
 * when no prefab can be loaded. The chosen expression persists between calls and is replayed on
 * each new skeleton. LateUpdate keeps the image at its sprite's native size every frame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class CharacterComponent : MonoBehaviour
	{
		public Image characterImage;
		public TextMeshProUGUI characterName;
		public GameObject spineCharacterContainer;
		public bool animated;
		public bool invertMask;
		public bool useCharacterMask;

		private string _characterName;
		private GameObject _character;
		private Renderer _renderer;
		private SkeletonAnimation _skeletonAnimation;
		/// <summary>
		/// Used until SetCharacter receives a non-empty expression, and kept across later
		/// characters.
		/// </summary>
		private string _currentExpression = "default_1";

		public void SetCharacter(string character, string characterTranslation = "", string expression = "", string sortingLayer = "", string skin = "")
		{
			if(_character != null)
			{
				Destroy(_character);
			}

			_characterName = character;
			// An empty expression keeps the previous one: calling with "angry" and then with ""
			// plays "angry" again on the new skeleton.
			_currentExpression = !string.IsNullOrEmpty(expression) ? expression : _currentExpression;

			Log.Debug("CharacterComponent : Setting character " + character + " to " + expression);

			if(characterName != null)
			{
				// The label gets the translation text, not the character id, and it is set before
				// the name is mapped.
				characterName.text = characterTranslation;
			}

			// Only the asset lookups below use the mapped name; the stored and logged name stays
			// as passed in.
			character = CharacterPseudonymHelper.GetRealName(character);

			if (animated) {
				SetupAnimatedSpineCharacter(character, sortingLayer, skin);
			} else {
				SetUpCharaterImage(character);
			}
		}

		private void SetUpCharaterImage (string character) {
			Sprite sprite = Resources.Load<Sprite>(PrefabAssetPath.CharacterSpriteAssetPath(character));
			if (sprite != null)
			{
				characterImage.sprite = sprite;
			} else {
				Log.Warning("Couldn't find Character: " + character + " Sprite Asset, using Fry as Fallback !");
				// Fallback uses a fixed path rather than PrefabAssetPath; if it is also missing,
				// the image keeps whatever sprite it had.
				sprite = Resources.Load<Sprite>(string.Format("Graphics/Characters/{0}", "fry"));
				if (sprite != null)
				{
					characterImage.sprite = sprite;
				}
			}
		}

		private void SetupAnimatedSpineCharacter (string character, string sortingLayer = "", string skin = "") {
			_character = LoadAnimatedCharacter(character);
			// On failure the static sprite is used, and the image is not hidden because the return
			// skips the step at the end.
			if(_character == null) {
				Log.Warning("Couldn't find Spine Character: " + character);
				SetUpCharaterImage(character);
				return;
			}

			// Resetting the local position and scale places the prefab at the container's origin
			// at unit size.
			_character.transform.SetParent(spineCharacterContainer.transform);
			_character.transform.localPosition = Vector3.zero;
			_character.transform.localScale = Vector3.one;

			_renderer = _character.GetComponent<Renderer>();
			// The renderer may sit on a child rather than on the prefab root.
			if (_renderer == null) _renderer = _character.GetComponentInChildren<Renderer>();
			if(_renderer != null)
			{
				_renderer.sortingLayerName = !string.IsNullOrEmpty(sortingLayer) ? sortingLayer : "UI_Layer_Two";
				_renderer.sortingOrder = 50;
				if(invertMask)
				{
					// This changes the shader on the shared material, so every renderer using that
					// material is affected; OnDestroy switches it to the negative variant.
					_renderer.sharedMaterial.shader = Shader.Find("Sprites/Mask/Sprite-Masked-Positive");
				}
			}

			_skeletonAnimation = _character.GetComponent<SkeletonAnimation>();

			if (!string.IsNullOrEmpty(skin))
			{
				// Any exception from SetSkin is caught and logged as a missing skin, so the setup
				// continues.
				try
				{
					_skeletonAnimation.skeleton.SetSkin(skin);
				}
				catch
				{
					Log.ErrorFormat("CHARACTER: Skin {0} not found", skin);
				}
			}

			if (_skeletonAnimation != null) {
				// The first child is treated as the mask and is disabled unless useCharacterMask
				// is set.
				if(!useCharacterMask && _character.transform.childCount > 0) {
					GameObject mask = _character.transform.GetChild(0).gameObject;
					mask.SetActive(false);
				}

				// Plays the remembered expression once on track 0, without looping.
				SetSkeletonState(_currentExpression);
			}

			if(characterImage) {
				characterImage.gameObject.SetActive(false);
			}
		}

		private void SetSkeletonState(string expression = "default_1", bool loop = false) {
			// Unknown animation names are ignored, so the current animation keeps playing.
			if(_skeletonAnimation != null && _skeletonAnimation.skeleton.data.FindAnimation(expression) != null) {
				_skeletonAnimation.state.SetAnimation(0, expression, loop);
			}
		}

		public void SetSkeletonAnimation(string expression, bool loop) {
			SetSkeletonState(expression, loop);
		}

		public void PlayAnimationAndReturnToIdeLoop(float delay, string expression, string idleAnimation)
		{
			// Only the expression is checked here; the idle animation name is not checked.
			if(_skeletonAnimation != null && _skeletonAnimation.skeleton.data.FindAnimation(expression) != null) {
				StartCoroutine(PlayAnimationAndReturnToIdeLoopRoutine(delay, expression, idleAnimation));	
			}
		}

		private IEnumerator PlayAnimationAndReturnToIdeLoopRoutine(float delay, string expression, string idleAnimation)
		{
			yield return new WaitForSeconds(delay);
			_skeletonAnimation.state.SetAnimation(0, expression, false);
			// The idle animation is queued on track 0 behind the one-shot expression and loops.
			_skeletonAnimation.state.AddAnimation(0, idleAnimation, true, 0);
		}
			
		private GameObject LoadAnimatedCharacter(string name)
		{
			// Returns null when no object is tagged Services, which sends the caller to the sprite
			// fallback.
			GameObject go = GameObject.FindGameObjectWithTag("Services");
			if (go != null)
			{
				PrefabService prefabServie = go.GetComponent<PrefabService>();
				string prefabPath = string.Format("Prefabs/Characters/{0}", name.ToLower().UppercaseFirst());
				return prefabServie.GetInstance(prefabPath);
			}
			return null;
		}

		private void LateUpdate()
		{
			if(characterImage) {
				// Runs every frame, so a sprite swapped in later is resized too.
				characterImage.SetNativeSize();
			}
		}

		private void OnDestroy()
		{
			if(invertMask && _renderer)
			{
				_renderer.sharedMaterial.shader = Shader.Find("Sprites/Mask/Sprite-Masked-Negative");
			}
		}

		public void CenterSpriteVersionIfNoSpineCharacter()
		{
			if(_character && !_skeletonAnimation)
			{
			}
		}

		public void FixNeutralBoss()
		{
			// Acts only when there are exactly two children: it hides the first and shows the
			// second.
			if(_character && _character.transform.childCount == 2)
			{
				_character.transform.GetChild(0).gameObject.SetActive(false);
				_character.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
	}
}
