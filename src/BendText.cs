/*
 * Bends a TextMeshPro text once at startup by rotating each visible character's quad about the
 * mesh's local origin. The angle comes from the direction between the character's top centre and a
 * point bendFactor units above the object. It works on a copy of the mesh vertices and writes them
 * back in one step.
 */
using UnityEngine;
using TMPro;

public class BendText : MonoBehaviour
{

	public float bendFactor;

	TextMeshPro _text;

	// Use this for initialization
	void Awake()
	{
		_text = GetComponent<TextMeshPro>();
	}

	void Start()
	{
		// Rebuilds the mesh first so the vertices and textInfo match the current text before they
		// are read.
		_text.ForceMeshUpdate();
		Vector3[] vertices = _text.mesh.vertices;
		int charCount = _text.textInfo.characterCount;
		Matrix4x4 rot = new Matrix4x4();

		for (int i = 0; i < charCount; ++i)
		{
			TMP_CharacterInfo charInfo = _text.textInfo.characterInfo[i];
			if (!charInfo.isVisible) continue;

			int index = charInfo.vertexIndex;

			// The centre x is the average of the quad's first and third vertex x, and the height
			// is the character's top edge. Converting to Vector3 sets z to 0.
			Vector2 up = new Vector2((vertices[index].x + vertices[index + 2].x) / 2, charInfo.topRight.y);
			Vector3 topCenter = up;

			// A character whose direction to the point is straight up gets acos(0) = 90°, so the
			// rotation below is -90 + 90 = 0 and the character stays upright.
			float angleToObject = Mathf.Acos(Vector3.Dot((transform.position + Vector3.up * bendFactor - transform.TransformPoint(topCenter)).normalized, -transform.right));

			rot = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, -90f + angleToObject * Mathf.Rad2Deg), Vector3.one);
			vertices[index] = rot.MultiplyPoint3x4(vertices[index]);
			vertices[index + 1] = rot.MultiplyPoint3x4(vertices[index + 1]);
			vertices[index + 2] = rot.MultiplyPoint3x4(vertices[index + 2]);
			vertices[index + 3] = rot.MultiplyPoint3x4(vertices[index + 3]);
		}
		_text.mesh.vertices = vertices;
		// Passing false keeps the mesh readable on the CPU.
		_text.mesh.UploadMeshData(false);
	}
}
