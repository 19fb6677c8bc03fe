using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    /// <summary>
    /// A part of an element's view that shows the element's state (a face, a pose).
    /// </summary>
    public abstract class ElementStateGroup : MonoBehaviour
    {
        public string State { get; private set; }

        public void SetState(string state)
        {
            OnStateChanged(state);
        }

        protected virtual void OnStateChanged(string state)
        {
            State = state;
        }
    }
}
