/*
 * Pointer handler that raises Clicked on a click, and PointerDown when the pointer enters while
 * the left mouse button is held. It forwards drags to the shared Panner to pan the view, unless
 * _pointerOverNotDraggbleArea is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.ElroTec.Scripts.Common
{
    public class DraggbleObject : MonoBehaviour,
        IPointerClickHandler,
        IPointerEnterHandler,
        IDragHandler,
        IEndDragHandler,
        IBeginDragHandler
    {
        public event Action<DraggbleObject> Clicked;
        public event Action<DraggbleObject> PointerDown;

        protected bool _isInDrag = false;
        protected bool _pointerOverNotDraggbleArea;
        
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Clicked.SafeInvoke(this);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            if (!Input.GetMouseButton(0))
                return;

            PointerDown.SafeInvoke(this);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            Panner.instance.StopDragCoroutine();
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (Panner.instance == null || _pointerOverNotDraggbleArea)
                return;

            _isInDrag = true;
            Panner.instance.Pan(eventData.delta);
        }

        /// <summary>
        /// When the panner reports overflow past its maximum distance, this returns before
        /// smoothing or resetting the flags. Otherwise, smoothing applies only outside
        /// non-draggable areas.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (Panner.instance.IsOverflowMaxDistance)
                return;

            if (!_pointerOverNotDraggbleArea)
                Panner.instance.SmoothlyEndDrag(eventData);

            _isInDrag = false;
            _pointerOverNotDraggbleArea = false;
        }

        protected virtual void Show(bool value) { }

        /// <summary>
        /// Drops all subscribers so the destroyed object no longer holds their handlers.
        /// </summary>
        private void OnDestroy()
        {
            Clicked = null;
            PointerDown = null;
        }
    }
}
