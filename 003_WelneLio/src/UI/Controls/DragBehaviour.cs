/*
 * Forwards EventSystem begin-drag, drag and end-drag callbacks to three Rx subjects. These are
 * exposed publicly as observables and to subclasses as subjects they can push into.
 */
using System;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelneLio.UI.Controls
{
    public class DragBehaviour : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        /// <summary>
        /// Each event goes synchronously to current subscribers only, so a subscriber added
        /// mid-drag misses the earlier events.
        /// </summary>
        public IObservable<PointerEventData> OnBeginDrag => _OnBeginDrag;
        protected Subject<PointerEventData> _OnBeginDrag => _onBeginDrag;

        public IObservable<PointerEventData> OnDrag => _OnDrag;
        protected Subject<PointerEventData> _OnDrag => _onDrag;

        public IObservable<PointerEventData> OnEndDrag => _OnEndDrag;
        protected Subject<PointerEventData> _OnEndDrag => _onEndDrag;

        private Subject<PointerEventData> _onBeginDrag = new Subject<PointerEventData>();
        private Subject<PointerEventData> _onDrag = new Subject<PointerEventData>();
        private Subject<PointerEventData> _onEndDrag = new Subject<PointerEventData>();

        /// <summary>
        /// Explicit interface implementations keep these handlers off the public surface and leave
        /// the same names free for the observable properties.
        /// </summary>
        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            _OnBeginDrag.OnNext(eventData);
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            _OnEndDrag.OnNext(eventData);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            _OnDrag.OnNext(eventData);
        }
    }
}
