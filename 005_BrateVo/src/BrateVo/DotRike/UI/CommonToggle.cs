/*
 * Wraps a uGUI Toggle with an optional label and exposes its value changes as an observable.
 */
using System;
using System.Reactive.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// The game's toggle: a uGUI Toggle with a label. IsOnChanged reports each change of IsOn.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public class CommonToggle : MonoBehaviour
    {
        [SerializeField]
        private Text _label = null;

        public Toggle UIToggle => GetComponent<Toggle>();

        public string Label
        {
            get { return _label != null ? _label.text : null; }
            set { if (_label != null) _label.text = value; }
        }

        public bool IsOn
        {
            get { return UIToggle.isOn; }
            set { UIToggle.isOn = value; }
        }

        /// <summary>
        /// Each subscription adds its own listener to onValueChanged and removes it on disposal.
        /// Setting IsOn to a new value also fires that event, so subscribers see changes made in
        /// code as well as clicks.
        /// </summary>
        public IObservable<bool> IsOnChanged => Observable.FromEvent<UnityAction<bool>, bool>(
            h => new UnityAction<bool>(h), h => UIToggle.onValueChanged.AddListener(h), h => UIToggle.onValueChanged.RemoveListener(h));
    }
}
