/*
 * Creates component views from resource names and adds a touch collider per board index. It
 * reports drag start, drag and tap as index events and exposes a settable acceptingInput flag.
 */
namespace Alsanor.Futurama
{
    using System;
    using Alsanor.Strange.Mediators;
    using Alsanor.Utils.Math;

    public interface IBoardView : IMediatableView
    {
        event Action<int> onDragStarted;
        event Action<int, int> onDragged;
        event Action<int> onTapped;

        bool acceptingInput { get; set; }

        IComponentView CreateViewComponent(string resource, string id = null);
        void AddTouchCollider(float x, float y, int index);
    }
}
