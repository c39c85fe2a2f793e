/*
 * Writes vertex alpha into the mesh colors. With byColor, Start remaps alpha for vertices whose
 * RGB matches a reference color. Otherwise, Update sets every vertex to an alpha derived from
 * range whenever range changes.
 */
using UnityEngine;

public class SetVertexAlpha : MonoBehaviour {
	const float MIN_RANGE = 0.11f;
	const float MAX_RANGE = 0.24f;

	[Range(0, 1)]
	public float			range;
	public bool				byColor;
	public System.Collections.Generic.List<Color32>		referenceColors;
	/// <summary>
	/// Starts at -1, outside the 0..1 range, so the first Update without byColor applies the glow.
	/// </summary>
	private float			_currentGlowIntensity = -1;

	void Start()
	{
		if ( byColor && referenceColors.Count > 0 )
		{
			SetAlphaByReferenceColor();
		}
	}
	
	void Update() 
	{
		if ( !byColor && range != _currentGlowIntensity )
		{
			SetVertexGlow();

			_currentGlowIntensity = range;
		}
	}

	void SetAlphaByReferenceColor()
	{
		MeshFilter 	meshFilter = GetComponent<MeshFilter>();
		Mesh 		mesh = meshFilter.mesh;
		Color32[] 	colors = mesh.colors32;
		Color32[] 	newColors = new Color32[colors.Length];
		Color32 	currentColor;

		colors.CopyTo( newColors, 0 );
	
		foreach (Color32 referenceColor in referenceColors) 
		{
			Color32 colorCompare = referenceColor;
			
			for (int i = 0; i < colors.Length; i++) 
			{
				currentColor = colors[i];
				
				// Only RGB is compared, and against the original colors; vertices that match no
				// reference keep their copied color.
				if ( currentColor.r == colorCompare.r && currentColor.g == colorCompare.g && currentColor.b == colorCompare.b ) 
				{
					// Set Alpha
					// normalized alpha value between MIN_RANGE and MAX_RANGE 
					currentColor.a = (byte)Mathf.Lerp( (MIN_RANGE * 255), (MAX_RANGE * 255), colorCompare.a * (1.0f / 255.0f));

					// The byte cast truncates: reference alpha 255 gives 61.2, stored as 61, and
					// alpha 0 gives 28.05, stored as 28.
					newColors[i] = currentColor;
				}
			}
		}
		
		mesh.colors32 = newColors;
	}
	
	void SetVertexGlow()
	{
		MeshFilter 	meshFilter = GetComponent<MeshFilter>();
		Mesh 		mesh = meshFilter.mesh;
		Color[] 	colors = mesh.colors;
		Color[] 	newColors = new Color[colors.Length];
		Color 		color;
		// Example: range 0.5 gives alpha 0.175, halfway between 0.11 and 0.24.
		float 		alphaValue = Mathf.Lerp( MIN_RANGE, MAX_RANGE, range);
		
		for (int i = 0; i < colors.Length; i++) 
		{
			color = colors[i];
			color.a = alphaValue;
			newColors[i] = color;
		}
		
		mesh.colors = newColors;
	}
}
