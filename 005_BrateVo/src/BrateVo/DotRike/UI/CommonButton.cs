using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneLio.Audio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// The game's button: a uGUI Button with a label, which plays its sound and reports Click
    /// when a click reaches it while the button takes clicks (interactable, no canvas group in
    /// the way).
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class CommonButton : CommonView, IAudioConsumer
    {
        [SerializeField]
        private Text _label = null;

        public Button UIButton => GetComponent<Button>();

        /// <summary>
        /// The label's text; null for a button without a label.
        /// </summary>
        public string Label
        {
            get { return _label != null ? _label.text : null; }
            set { if (_label != null) _label.text = value; }
        }

        public IPlayList Sound { get; set; } = SoundEffects.SystemOk;

        public bool Interactable
        {
            get { return UIButton.interactable; }
            set { UIButton.interactable = value; }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!UIButton.IsInteractable()) return;
            if (Sound != null) this.Play(Sound);
            base.OnPointerClick(eventData);
        }
    }
}
