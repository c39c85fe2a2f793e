/*
 * Shows a world's level background as a child object of this view. SetBackground tries an
 * asset-service resource first, then a bundled prefab from Resources, then the bundled world 0
 * prefab, and raises onLoadingBackgroundFinished when that chain ends. The view also tweens the
 * alpha of a darkening cover sprite and switches a last-hurrah animation object on or off. A
 * destroyed flag set in OnDestroy keeps late load callbacks from attaching objects.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;
using Alsanor.Services.Identity;
using Alsanor.Utils;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class BackgroundView : MediatableView, IBackgroundView
    {
        [SerializeField] 
        public GameObject lastHurrahBackgroundAnimation;
        [SerializeField] 
        public SpriteRenderer darkenCoverRenderer;
        [SerializeField]
        public GameObject fallbackBackground;

        /// <summary>
        /// -1 means no background world has been chosen yet.
        /// </summary>
        private int _currentWorld = -1;
        private bool _destroyed;
        private AssetService _assetService;

        /// <summary>
        /// Starts as an empty delegate, so raising the event with no subscribers does not throw.
        /// </summary>
        public event Action onLoadingBackgroundFinished = delegate {} ;

        protected override void Awake()
        {
            // Needs a scene object tagged "Services" that carries an AssetService component.
            _assetService = GameObject.FindGameObjectWithTag("Services").GetComponent<AssetService>();
            _destroyed = false;
            fallbackBackground.SetActive(true);
        }

        public void SetBackground(int worldIndex)
        {
            // Fallback chain: asset-service resource, then the bundled prefab for this world, then
            // bundled world 0. The event fires after the chain whether or not anything loaded.
            LoadCDNBackground(worldIndex, (bool success) => {
                if(!success) {
                    if(LoadBundledBackground(worldIndex) == false) {
                        // If no background is bundled for the worldIndex try to load the fallback background which should always exist
                        var fallbackSuccess = LoadBundledBackground(0);
                        Log.AssertWarning(fallbackSuccess && !_destroyed, "BACKGROUND: Failed loading fallback background (world00)!");
                    }
                }
                onLoadingBackgroundFinished();
            });

            // This is set after the load starts. A load that fails synchronously is compared
            // against the previous world in LoadBundledBackground. One that fails later in the
            // callback sees this world already stored, so the bundled load for it is skipped and
            // world 0 is tried next.
            _currentWorld = worldIndex;

            // Hides any darkening left from an earlier background; SetCoverAlpha enables the
            // renderer again.
            darkenCoverRenderer.enabled = false;
        }

        private void LoadCDNBackground(int worldIndex, Action<bool> onContinue)
        {
            // World 3 gives "world03/level_background", and indices of 100 or more keep all their
            // digits.
            var viewName = string.Format("world{0:00}/level_background", worldIndex);
            if (_assetService.IsResourceAvailable(viewName))
            {
                _assetService.LoadResource(viewName, (gameObject) =>
                {
                    // If the view was destroyed before the async load returned, failure is
                    // reported instead of attaching the object. The bundled fallback then attaches
                    // nothing either, since it checks the same flag.
                    if (!_destroyed)
                    {
                        ViewUtilitites.AttachGameObjectAsChild(gameObject, gameObject: this.gameObject);
                        onContinue(true);
                    }
                    else
                    {
                        onContinue(false);
                    }
                }, () => onContinue(false));
            }
            else
            {
                onContinue(false);
            }
        }

        private bool LoadBundledBackground(int worldIndex)
        {
            var success = false;

            // World 7 resolves to "Prefabs/Backgrounds/LevelBackground07" inside a Resources
            // folder.
            var levelBackgroundPath = string.Format("Prefabs/Backgrounds/LevelBackground{0:00}", worldIndex);

            //Load bundled background
            if (_currentWorld == -1 || _currentWorld != worldIndex)
            {
                // Reached only when the requested world differs from _currentWorld; asking for the
                // same world again returns false without touching Resources.
                var prefab = Resources.Load<GameObject>(levelBackgroundPath);
                if (prefab != null)
                {
                    Log.Info("BACKGROUND: Use bundled background from world " + worldIndex);
                    if (!_destroyed)
                    {
                        ViewUtilitites.CreateChildObjectFromPrefab(prefab, gameObject: gameObject);
                        success = true;
                    }
                }
            }
            // Returns false when the world is unchanged, no prefab exists at the path, or the view
            // is destroyed.
            return success;
        }

        /// Called by the controller, allowes it to tell this view when to smoothly set the darken-cover-alpha.
        public void SetCoverAlpha(float alpha)
        {
            if (darkenCoverRenderer != null)
            {
                // The tween starts from the cover's current alpha rather than from 0 or 1.
                var startAlpha = darkenCoverRenderer.color.a;
                darkenCoverRenderer.enabled = true;
                StartCoroutine(TweenBackgroundColor(startAlpha, alpha));
            }
        }

        // Change it to the the last hurrah background
        public void SetLastHurrahBackgroundAnimation(bool active) 
        {
            bool success = false;


            // Uses Unity's object check, so nothing happens when no animation object is assigned.
            if(lastHurrahBackgroundAnimation && !success) {
                lastHurrahBackgroundAnimation.SetActive(active);
            }  
        }

        /// Smoothly adjusts the cover-alpha.
        private IEnumerator TweenBackgroundColor(float startAlpha, float targetAlpha)
        {
            float progress = 0.00f;
            while (progress < 1.00f)
            {
                // Steps of 0.05 per frame take about 20 frames. Mathf.Lerp clamps its factor, so
                // overshooting 1 through float rounding has no effect.
                progress += 0.05f;
                var col = darkenCoverRenderer.color;
                col.a = Mathf.Lerp(startAlpha, targetAlpha, progress);
                darkenCoverRenderer.color = col;
                yield return new WaitForEndOfFrame();
            }

            //make sure that nothing is rendered when this shouldn't be
            if (targetAlpha == 0f)
            {
                // Only an exact target of 0 disables the renderer; any other alpha leaves it
                // drawn.
                darkenCoverRenderer.enabled = false;
            }

            yield return null;
        }

        private void OnDestroy() {
            // The load callbacks check this flag so that nothing is attached after destruction.
            _destroyed = true;
        }
    }
}
