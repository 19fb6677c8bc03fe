using System;
using System.Reactive.Subjects;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// A scroll rect that reports the start of each drag on it.
    /// </summary>
    public class OcScrollRect : ScrollRect, IBeginDragHandler
    {
        private readonly Subject<PointerEventData> _beginDrag = new Subject<PointerEventData>();

        public IObservable<PointerEventData> BeginDrag => _beginDrag;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            _beginDrag.OnNext(eventData);
        }
    }
}
