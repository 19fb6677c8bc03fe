// Stand-in for Unity UI (UnityEngine.UI.InputField): text, limits and validation; a click focuses it, and keys typed by the host (EngineLoop.TypeText/PressKey) arrive as IMGUI events while it is selected.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler, IUpdateSelectedHandler, ISubmitHandler
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }

        public enum CharacterValidation { None = 0, Integer = 1, Decimal = 2, Alphanumeric = 3, Name = 4, EmailAddress = 5 }

        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }

        protected enum EditState { Continue = 0, Finish = 1 }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType;
        [SerializeField] private LineType m_LineType;
        [SerializeField] private CharacterValidation m_CharacterValidation;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] protected string m_Text = "";
        [NonSerialized] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [NonSerialized] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private bool m_AllowInput;

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
        public bool multiLine { get { return m_LineType != LineType.SingleLine; } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); } }
        public CharacterValidation characterValidation { get { return m_CharacterValidation; } set { m_CharacterValidation = value; } }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                // Password, Pin and Autocorrected leave line type and validation unchanged here.
                // Unity makes Password and Pin single-line, makes Pin integer-only, and sets
                // Autocorrected to no validation.
                switch (value)
                {
                    case ContentType.IntegerNumber: m_LineType = LineType.SingleLine; m_CharacterValidation = CharacterValidation.Integer; break;
                    case ContentType.DecimalNumber: m_LineType = LineType.SingleLine; m_CharacterValidation = CharacterValidation.Decimal; break;
                    case ContentType.Alphanumeric: m_LineType = LineType.SingleLine; m_CharacterValidation = CharacterValidation.Alphanumeric; break;
                    case ContentType.Name: m_LineType = LineType.SingleLine; m_CharacterValidation = CharacterValidation.Name; break;
                    case ContentType.EmailAddress: m_LineType = LineType.SingleLine; m_CharacterValidation = CharacterValidation.EmailAddress; break;
                    case ContentType.Standard: m_CharacterValidation = CharacterValidation.None; break;
                }
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                var v = value ?? "";
                if (m_LineType == LineType.SingleLine) v = v.Replace("\n", "").Replace("\r", "");
                if (m_CharacterValidation != CharacterValidation.None)
                {
                    var filtered = "";
                    foreach (var ch in v)
                    {
                        var c = Validate(filtered, filtered.Length, ch);
                        if (c != 0) filtered += c;
                    }
                    v = filtered;
                }
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                if (m_Text == v) return;
                m_Text = v;
                m_OnValueChanged.Invoke(m_Text);
                UpdateLabel();
            }
        }

        public bool isFocused { get { return m_AllowInput; } }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            // Focus starts at once here. Unity's activation waits for the next update and then
            // selects all the text.
            Select();
            m_AllowInput = true;
        }

        public void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            UpdateLabel();
            m_OnEndEdit.Invoke(m_Text);
        }

        /// <summary>
        /// This selects nothing; Unity's SelectAll selects the whole text.
        /// </summary>
        protected void SelectAll() { }

        /// <summary>Shows the text in the text component, and the placeholder only while the text is empty.</summary>
        protected void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        protected char Validate(string text, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.None: return ch;
                case CharacterValidation.Integer:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    return (char)0;
                case CharacterValidation.Decimal:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    if (ch == '.' && !text.Contains(".")) return ch;
                    return (char)0;
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
                // Name and EmailAddress accept any non-control character here, without Unity's
                // capitalisation rules for names or its allowed character set for e-mail
                // addresses.
                default:
                    return char.IsControl(ch) ? (char)0 : ch;
            }
        }

        /// <summary>Applies one key: Return/KeypadEnter finish a single-line field, Escape finishes, Backspace deletes, other characters are appended.</summary>
        protected EditState KeyPressed(Event evt)
        {
            switch (evt.keyCode)
            {
                case KeyCode.Return:
                case KeyCode.KeypadEnter:
                    if (m_LineType != LineType.MultiLineNewline) return EditState.Finish;
                    Append('\n');
                    return EditState.Continue;
                // Escape keeps the typed text and ends editing, whereas Unity puts back the text
                // the field held when editing began.
                case KeyCode.Escape:
                    return EditState.Finish;
                case KeyCode.Backspace:
                    // There is no caret: typing appends at the end and Backspace removes the last
                    // character, whereas Unity edits at the caret and over a selection.
                    if (m_Text.Length > 0) text = m_Text.Substring(0, m_Text.Length - 1);
                    return EditState.Continue;
            }
            if (evt.character != 0 && !char.IsControl(evt.character)) Append(evt.character);
            return EditState.Continue;
        }

        private void Append(char ch)
        {
            if (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit) return;
            var c = Validate(m_Text, m_Text.Length, ch);
            if (c != 0) text = m_Text + c;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!isFocused) ActivateInputField();
        }

        /// <summary>While focused, applies the pending IMGUI key events.</summary>
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (!isFocused) return;
            var evt = new Event();
            var changed = false;
            while (Event.PopEvent(evt))
            {
                if (evt.rawType != EventType.KeyDown) continue;
                changed = true;
                if (KeyPressed(evt) == EditState.Finish)
                {
                    DeactivateInputField();
                    break;
                }
            }
            if (changed) UpdateLabel();
            eventData.Use();
        }

        protected override void OnDisable()
        {
            m_AllowInput = false;
            base.OnDisable();
        }
    }
}
