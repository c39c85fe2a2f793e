/*
 * Holds a component's list of serializable audio entries, each linking an audio and character ID
 * and a group number to a clip with playback settings. New entries start at 50 overlap, 100 volume
 * and zero delay, as set in the constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama {
    public class AudioBundleV1 : MonoBehaviour {
		public List<AudioItemV1> audioMap = new List<AudioItemV1>();
	}

	[System.Serializable()]
	public class AudioItemV1 {
		public AudioId audioId;
		public CharacterId characterId;
		public int groupId;
		public AudioClip audioClip;
		public float overlapPercentage;
		public float volumePercentage;
		public float delay;

		public AudioItemV1() {
			overlapPercentage = 50;
			volumePercentage = 100;
			delay = 0;
		}
	}
}
