/*
 * Builds speech bubble UI from Spine bone names. It resets the first SkeletonRenderer it finds,
 * clears the canvas object named SpeechBubbleCanvas, and then creates a pointer or bubble prefab
 * for each bone whose second name part is "Bubble". Each created object gets a BoneAndSlotFollower
 * bound to its bone. Bubbles also get a pivot taken from a direction letter and a localization key
 * built from world, comic and the bone's id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using Spine;

using Bone = Spine.Bone;

namespace Alsanor.Futurama
{
	public class SpeechBubbleGenerator : MonoBehaviour
	{
		/// <summary>
		/// Maps direction letters to pivots; 't' pins the bubble at its top centre. Other letters
		/// leave the prefab's pivot as it is.
		/// </summary>
		private static readonly Dictionary<char, Vector2> achorMap = new Dictionary<char, Vector2>() {
			{'t', new Vector2(0.5f, 1.0f)},
			{'b', new Vector2(0.5f, 0.0f)},
			{'l', new Vector2(0.0f, 0.5f)},
			{'r', new Vector2(1.0f, 0.5f)}
		};

		private const string SPEECH_BUBBLE_IDENTIFIER = "Bubble";
		private const string POINTER_IDENTIFIER = "Pointer";
		private const string BODY_IDENTIFIER = "Body";

		private const string SPEECH_BUBBLE_CANVAS_IDENTIFIER = "SpeechBubbleCanvas";
		/// <summary>
		/// World 1, comic 2 and id 3 give "world01_comic02_step03".
		/// </summary>
		private const string LOCALIZATION_KEY_FORMAT = "world{0:d2}_comic{1:d2}_step{2:d2}";

		public GameObject[] speechBubblePrefab;
		public GameObject[] pointerPrefabs;
		public int world;
		public int comic;

		public void GenerateSpeechBubbles()
		{
			SkeletonRenderer skeletonRenderer = FindObjectOfType<SkeletonRenderer>();
			skeletonRenderer.Reset();

			Debug.Log("Generate speechbubbles for " + skeletonRenderer);
			GameObject speechBubbleCanvas = GameObject.Find(SPEECH_BUBBLE_CANVAS_IDENTIFIER);
			if (!speechBubbleCanvas)
			{
				Debug.LogError("SPEECH BUBBLE GENERATOR: FAILED TO FIND SPEECH BUBBLE CANVAS");
				return;
			}
			GraphicRaycaster graphicRaycaster = speechBubbleCanvas.GetComponent<GraphicRaycaster>();
			if ((bool)graphicRaycaster)
			{
				DestroyImmediate(graphicRaycaster);
			}
			// Goes backwards because DestroyImmediate removes each child at once and would shift
			// the indices ahead of it.
			for (int i = speechBubbleCanvas.transform.childCount - 1; i >= 0; i--)
			{
				DestroyImmediate(speechBubbleCanvas.transform.GetChild(i).gameObject);
			}

			foreach (Spine.BoneData bone in skeletonRenderer.skeleton.Data.Bones)
			{
				string name = bone.Name;
				string[] nameComponents = name.Split('_');
				if (nameComponents.Length >= 3 && nameComponents[1] == SPEECH_BUBBLE_IDENTIFIER)
				{
					// The third name part must be an integer, or int.Parse throws.
					int id = int.Parse(nameComponents[2]);
					if (nameComponents.Length == 5 && nameComponents[3] == POINTER_IDENTIFIER)
					{
						// "Shot_Bubble_3_Pointer_B" uses pointerPrefabs[1]; the letter is counted
						// from 'A'.
						int index = nameComponents[4][0] - 'A';
						GameObject pointer = Instantiate<GameObject>(pointerPrefabs[index]);
						pointer.transform.SetParent(speechBubbleCanvas.transform);
						// Later siblings draw on top in UI, so pointers end up beneath the
						// bubbles.
						pointer.transform.SetAsFirstSibling();
						BoneAndSlotFollower follower = pointer.GetComponent<BoneAndSlotFollower>();
						follower.boneName = name;
					}
					else
					{

						int variant = 0;
						char direction = 't';
						// "X_Bubble_3" gives variant 0 with a top pivot, "X_Bubble_3_L" gives a
						// left pivot, and "X_Bubble_3_Body_C_R" gives variant 2 with a right
						// pivot.
						if (nameComponents.Length > 3)
						{
							if (nameComponents[3] == BODY_IDENTIFIER)
							{
								variant = nameComponents[4][0] - 'A';
								if (nameComponents.Length > 5)
								{
									direction = char.ToLower(nameComponents[5][0]);
								}
							}
							else
							{
								direction = char.ToLower(nameComponents[3][0]);
							}
						}


						GameObject speechBubbleVariant = Instantiate<GameObject>(speechBubblePrefab[variant]);
						speechBubbleVariant.transform.SetParent(speechBubbleCanvas.transform);
						BoneAndSlotFollower follower = speechBubbleVariant.GetComponent<BoneAndSlotFollower>();
						follower.boneName = name;
						RectTransform rectTransform = speechBubbleVariant.GetComponent<RectTransform>();
						Vector2 pivot;
						if (achorMap.TryGetValue(direction, out pivot))
						{
							rectTransform.pivot = pivot;
						}
						ComicLocalizerV1 localizer = speechBubbleVariant.GetComponent<ComicLocalizerV1>();
						localizer.localizationKey = string.Format(LOCALIZATION_KEY_FORMAT, world, comic, id);
					}
				}
			}
		}
			
		private void OnDestroy()
		{
			// Drops the prefab references when the generator is destroyed.
			speechBubblePrefab = null;
			int count = pointerPrefabs.Length;
			for (int i = 0; i < count; i++)
			{
				pointerPrefabs[i] = null;
			}
		}
	}
}
