/*
 * Sizes and places a backdrop behind the comic's navigation markers: Setup measures how far the
 * items spread on the x-axis, then puts the background at half its parent's width and minus half
 * its parent's height, shifted by the offset fields.
 */
using UnityEngine;

public class ComicNavigationBackground : MonoBehaviour
{

    public float yOffset = 15f;
    public float xOffset = -10f;
    public float xPadding = 20f;

    public void Setup(ComicNavigationItem[] items)
    {
        float start = items[0].GetComponent<RectTransform>().anchoredPosition.x;
        float end = 0f;

        //Looking for minimum and maximum on x-axis
        foreach (ComicNavigationItem item in items)
        {
            if (item.GetComponent<RectTransform>().anchoredPosition.x <= start)
                start = item.GetComponent<RectTransform>().anchoredPosition.x;

            if (item.GetComponent<RectTransform>().anchoredPosition.x >= end)
                end = item.GetComponent<RectTransform>().anchoredPosition.x;
        }

        RectTransform background = GetComponent<RectTransform>();

        RectTransform root = transform.parent.GetComponent<RectTransform>();

        //calculate the width of the background
        float width = end - start;
        // The width is the span between the outermost item positions plus the width of items[0].
        // For example, items at x 0, 40 and 80 that are 30 wide give 110, and 130 once xPadding is
        // added.
        width += items[0].GetComponent<RectTransform>().sizeDelta.x;

        background.anchoredPosition = new Vector2(root.sizeDelta.x / 2 + xOffset, -(root.sizeDelta.y / 2 + yOffset));
        background.sizeDelta = new Vector2(width + xPadding, background.sizeDelta.y);
    }
}
