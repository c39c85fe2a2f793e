/*
 * Turns pointer input on the board into index-based events and builds the board's child objects.
 * AddTouchCollider spawns colliders that carry a TouchIndex. The drag and click handlers raycast
 * to such a collider and report its index, or -1 when the hit object has none. _startSelection is
 * set when a drag begins and read by every later OnDrag to report the origin. All three handlers
 * ignore input until acceptingInput is true. Awake must run before the creation methods, because
 * they use the prefab service it looks up.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

using Alsanor.Strange.Mediators;
using UnityEngine.UI;

public class BoardView : MediatableView, IDragHandler, IPointerClickHandler, IBeginDragHandler, Alsanor.Futurama.IBoardView
{
    private Alsanor.Futurama.PrefabService _prefabService;
    private GameObject _startSelection;

    public event Action<int> onDragStarted;
    public event Action<int, int> onDragged;
    public event Action<int> onTapped;

    public bool acceptingInput { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // The prefab service is found on the object tagged "Services", so that object must exist
        // by the time this view wakes.
        _prefabService = GameObject.FindGameObjectWithTag("Services").GetComponent<Alsanor.Futurama.PrefabService>();
        Alsanor.Futurama.Log.Assert(_prefabService != null, "BoardView: _prefabService == null");
    }

    public Alsanor.Futurama.IComponentView CreateViewComponent(string resource, string id = null)
    {
        var comp = _prefabService.GetInstance(resource);
        comp.transform.SetParent(this.transform);
        comp.transform.localPosition = Vector3.zero;
        // SetGameObjectName cuts the prefab name at its first dot and then appends ".id". Example:
        // "Gem.old" with id "7" becomes "Gem.7", and with a null id it becomes "Gem".
        SetGameObjectName(id, comp);

        var comView = comp.GetComponent<Alsanor.Futurama.ComponentView>();
        // A ComponentView already on the prefab is reused, otherwise one is added. Either way it
        // is reset and tagged with its resource path.
        if (comView == null)
            comView = comp.AddComponent<Alsanor.Futurama.ComponentView>();

        comView.SetToInitalState();
        comView.prefabId = resource;
        return comView;
    }

    private void SetGameObjectName(string id, GameObject gameObj)
    {
        var prefabName = gameObj.name;
        int index = prefabName.IndexOf('.');
        if (index != -1)
            prefabName = prefabName.Substring(0, index);

        gameObj.name = id == null ? prefabName : String.Format("{0}.{1}", prefabName, id);
    }

    public void AddTouchCollider(float x, float y, int index)
    {
        GameObject touchCollider = _prefabService.GetInstance("Prefabs/Game/TouchCollider");

        // Only x and y are overwritten, so the collider keeps the prefab's local z.
        touchCollider.transform.parent = this.transform;
        Vector3 pos = touchCollider.transform.localPosition;
        pos.x = x;
        pos.y = y;
        touchCollider.transform.localPosition = pos;

        var touchIndex = touchCollider.GetComponent<TouchIndex>();
        touchIndex.index = index;
    }

    #region IBeginDragHandler implementation
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!acceptingInput)
            return;

        // The origin is the object hit when the pointer went down, and every OnDrag of this
        // gesture reuses it.
        _startSelection = eventData.pointerPressRaycast.gameObject;
        if (_startSelection == null)
            return;

        int originIndex = GetIndex(_startSelection);

        if (onDragStarted != null)
            onDragStarted(originIndex);
    }
    #endregion

    #region IDragHandler implementation
    public void OnDrag(PointerEventData eventData)
    {
        if (!acceptingInput)
            return;

        var selection = eventData.pointerCurrentRaycast.gameObject;
        // OnDrag fires on every pointer move, so the same pair can be reported many times.
        // BoardMediator drops the repeats.
        if (_startSelection != null && selection != null)
        {
            if (onDragged != null)
            {
                int originIndex = GetIndex(_startSelection);
                int targetIndex = GetIndex(selection);

                onDragged(originIndex, targetIndex);
            }
        }
    }
    #endregion

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!acceptingInput)
            return;

        if (eventData.pointerPress != null)
        {
            if (onTapped != null)
                onTapped(GetIndex(eventData.pointerCurrentRaycast.gameObject));
        }
    }
    #endregion

    private int GetIndex(GameObject selection)
    {
        var touch = selection.GetComponent<TouchIndex>();
        // -1 means the hit object has no TouchIndex. BoardMediator rejects negative indices for
        // drags.
        return touch != null ? touch.index : -1 ;
    }
}
