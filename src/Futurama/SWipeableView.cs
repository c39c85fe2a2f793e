/*
 * Turns a horizontal drag into a left or right navigation call on a DragableView.
 */
namespace Alsanor.Futurama
{
  using UnityEngine;
  using UnityEngine.EventSystems;

  public abstract class DragableView : WireableView 
  {
    public abstract void OnGoRight();
    public abstract void OnGoLeft();
  }

  public class ViewDragRecognizer : MonoBehaviour, IDragHandler, IEndDragHandler
  {

    public DragableView tragetView;

    private const float DRAG_THRESHOLD = 0.1f;

    /// <summary>
    /// Left empty on purpose: Unity sends end-drag events only to objects that also handle drag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

     public void OnEndDrag(PointerEventData eventData)
    {
      
      // Delta is press minus release, so a leftward drag goes right: pressing at x 300 and
      // releasing at x 200 gives 100 and calls OnGoRight.
      Vector2 delta = eventData.pressPosition - eventData.position;
      if(delta.x > DRAG_THRESHOLD)
      {
        tragetView.OnGoRight();
      }
      else if(delta.x < -DRAG_THRESHOLD)
      {
        tragetView.OnGoLeft();
      }
    }
  }
}
