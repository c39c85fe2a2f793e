/*
 * Unity pause panel built on BannerView. It triggers the "IN" animation whenever it is enabled.
 * For resume, quit and replay it plays the close sound and triggers "OUT", handing over the
 * matching subscribers as the callback. Two toggles control music and sound: InitSound sets their
 * states and "off" overlays from stored values, and each user toggle updates its overlay, reports
 * the channel through onSound and plays a button sound.
 */
using System;
using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Signal.Impl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class PauseView : BannerView, IPauseView
    {
        public TextMeshProUGUI pausedLabel;
        public Toggle soundToggle;
        public Toggle musicToggle;
        public Image soundOff;
        public Image musicOff;

        /// <summary>
        /// Each backing delegate starts as an empty lambda, so invoking it with no subscribers does
        /// nothing.
        /// </summary>
        private Action _onResume = () => {};
        private Action _onQuit = () => {};
        private Action _onReplay = () => {};
        /// <summary>
        /// Receives the channel name, "music" or "sound", and the toggle's new on state.
        /// </summary>
        private Action<string, bool> _onSoundToggle = (name, value) => {};
        private Action _playButtonSound = () => {};
        private Action _playCloseSound = () => {};

        public event Action onResume
        {
            add {_onResume += value;}
            remove {_onResume -= value;}
        }

        public event Action onQuit
        {
            add {_onQuit += value;}
            remove {_onQuit -= value;}
        }

        public event Action onReplay
        {
            add {_onReplay += value;}
            remove {_onReplay -= value;}
        }

        public event Action<string, bool> onSound
        {
            add {_onSoundToggle += value;}
            remove {_onSoundToggle -= value;}
        }

        public event Action playButtonSound
        {
            add {_playButtonSound += value;}
            remove {_playButtonSound -= value;}
        }

        public event Action playCloseSound
        {
            add {_playCloseSound += value;}
            remove {_playCloseSound -= value;}
        }

        public string pausedTitleText
        {
            set
            {
                pausedLabel.text = value;
            }
        }

        /// <summary>
        /// Unity calls this each time the GameObject becomes active, so the panel animates in on
        /// every show and not only the first.
        /// </summary>
        void OnEnable()
        {
            TriggerAnimation("IN");
        }

        /// <summary>
        /// Delegates are immutable, so copying _onResume here fixes the subscriber list at the
        /// moment of the press. It is handed to TriggerAnimation with "OUT" and 0f instead of being
        /// invoked here.
        /// </summary>
        public void OnResume()
        {
            _playCloseSound();
            var action = _onResume;
            TriggerAnimation("OUT", 0f, action);
        }

        /// <summary>
        /// Uses the same close-sound-then-"OUT" sequence as OnResume and hands over the quit
        /// subscribers.
        /// </summary>
        public void OnQuit()
        {
            _playCloseSound();
            var action = _onQuit;
            TriggerAnimation("OUT", 0f, action);
        }

        /// <summary>
        /// Uses the same close-sound-then-"OUT" sequence and hands over the replay subscribers.
        /// </summary>
        public void OnReplay()
        {
            _playCloseSound();
            var action = _onReplay;
            TriggerAnimation("OUT", 0f, action);
        }

        /// <summary>
        /// An overlay is active exactly when its channel is off; for example, musicIsOn false turns
        /// musicOff on and leaves the music toggle unchecked.
        /// </summary>
        public void InitSound(bool musicIsOn, bool soundIsOn)
        {
            soundToggle.isOn = soundIsOn;
            musicToggle.isOn = musicIsOn;
            musicOff.gameObject.SetActive(!musicIsOn);
            soundOff.gameObject.SetActive(!soundIsOn);
        }

        /// <summary>
        /// Reads musicToggle.isOn rather than the isOn argument, updates the overlay and reports
        /// "music" with that state. The button sound plays whether or not the report runs.
        /// </summary>
        public void OnMusicToggle(bool isOn)
        {
            if(_onSoundToggle != null)
            {
                musicOff.gameObject.SetActive(!musicToggle.isOn);
                _onSoundToggle("music", musicToggle.isOn);
            }

            _playButtonSound();
        }

        /// <summary>
        /// Mirrors OnMusicToggle for the sound toggle, reporting "sound" and driving the soundOff
        /// overlay.
        /// </summary>
        public void OnSoundToggle(bool isOn)
        {
            if(_onSoundToggle != null)
            {
                soundOff.gameObject.SetActive(!soundToggle.isOn);
                _onSoundToggle("sound", soundToggle.isOn);
            }

            _playButtonSound();
        }
    }
}
