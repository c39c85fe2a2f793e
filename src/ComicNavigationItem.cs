/*
 * Shows one navigation marker's progress by setting the fill amount of its foreground image, when
 * an image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicNavigationItem : MonoBehaviour
{

    public Image foregroundImage;

    public void SetProgress(float normalisedValue)
    {
        if (foregroundImage != null)
        {
            foregroundImage.fillAmount = normalisedValue;
        }
    }
}
