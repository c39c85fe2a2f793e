/*
 * Graphic subclass that draws nothing: it clears the vertex helper on every mesh rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyGraphic : Graphic
{
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
