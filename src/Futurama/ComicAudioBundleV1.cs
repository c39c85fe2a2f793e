/*
 * Inspector data that links clips to Spine event names.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	[Serializable]
	public class ComicAudioItem
	{
		public AudioClip clip;
		public string eventName = string.Empty;
		/// <summary>
		/// Given in percent and divided by 100 before playback.
		/// </summary>
		public float volume = 100.0f;
	}

	public class ComicAudioBundleV1 : MonoBehaviour
	{
		public ComicAudioItem[] comicAudioItems;
	}
}
