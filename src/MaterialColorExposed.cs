/*
 * Copies the color field onto this renderer's own material instance every frame, in the editor as
 * well.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class MaterialColorExposed : MonoBehaviour
{
    public Color color;

    void Update()
    {
        GetComponent<Renderer>().material.color = color;
    }
}
