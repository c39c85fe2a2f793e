/*
 * Handles the visual for one board item: it plays a list of item events and returns a float, and
 * it moves to x and y. UpdateLayer sets a sprite layer with an optional color and delay, and
 * Remove takes the item away.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Alsanor.Utils.Math;

    public interface IComponentView
    {
        string prefabId { get; set; }
        float HandleItemEvents(List<ItemEvents.Event> listOfEvents);
        void UpdatePosition(float x, float y);
        void UpdateLayer(int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color = null, float delay = 0.0f);
        void Remove();
    }
}
