/*
 * Music playback: set an AudioItemV1, fade in or out, switch track by index, and enable through a
 * setter.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IMusicStream
    {
        void SetAudioItem(AudioItemV1 audioItem);
        void FadeIn();
        void FadeOut();
        void SwitchTrack(int newIndex);
        bool enabled { set; }
    }
}
