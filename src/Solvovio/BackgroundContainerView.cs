/*
 * Repositions and rescales the background RectTransform depending on whether the screen is
 * portrait or any other orientation.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
    public interface IBackgroundContainerView : IWireableView
    {
        void SetOrientation(ScreenOrientation newOrientation);
    }

    public class BackgroundContainerView : WireableView, IBackgroundContainerView
    {
        public RectTransform backgroundView;

        private ScreenOrientation _currentScreenOrientation;

        public void SetOrientation(ScreenOrientation newOrientation)
        {
            if (newOrientation == _currentScreenOrientation)
            {
                return;
            }

            // Portrait gets anchored position (0, 125) at scale 1. Every other orientation,
            // landscape-left and landscape-right alike, gets (400, 140) at scale 1.25.
            if (newOrientation == ScreenOrientation.Portrait)
            {
                backgroundView.anchoredPosition = new Vector2(0, 125);
                backgroundView.localScale = Vector3.one;
            }
            else
            {
                backgroundView.anchoredPosition = new Vector2(400, 140);
                backgroundView.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            }
            
        }
    }
}
