using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Because some animation modules can't animate non-UI shader fields the way Legacy does.
/// </summary>
public class UIImageLegacyAnimationWrapper : MonoBehaviour
{
    /// <summary>
    /// The color to use when <see cref="updateColor"/> is true.
    /// </summary>
    public Color color;
    /// <summary>
    /// The alpha value to use when <see cref="updateAlpha"/> is true.
    /// </summary>
    public float alpha;
    /// <summary>
    /// When active, updates the wrapped image's color
    /// </summary>
    public bool updateColor;
    /// <summary>
    /// When active, updates the wrapped image's alpha value
    /// </summary>
    public bool updateAlpha;

    Image _image;
    Color _color;

    // Use this for initialization
    void Start ()
    {
        _image = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update ()
	{
	    if (updateColor)
	    {
	        _image.color = color;
	    }

	    // Alpha is applied after colour, so with both flags set, alpha replaces color.a. For
	    // example, color (1,0,0,1) with alpha 0.5 gives (1,0,0,0.5).
	    if (updateAlpha && _image != null)
        {
	        _color = _image.color;
	        _color.a = alpha;
	        _image.color = _color;
        }
	}
}
