/*
 * Plays a comic placed in the scene without a mediator. It hands the object to the view, advances
 * on every step request and turns sound on.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ComicStarter : MonoBehaviour
    {
        public ComicView comicView;
        public GameObject comic;
        public GameObject comicTemplate;

        private void Start()
        {
            comicView.OnComicGameObjectLoaded(comic);

            comicView.onNextStep += (arg1, arg2) =>
            {
                comicView.StartNextStep();
            };


            FindObjectOfType<AudioService>().SetUserPreferences(true, true); // enable sounds
        }
    }
}
