// Stand-in for TextMeshPro (TMPro): texts hold their text; TMP_InputField edits text with focus, value-changed, end-edit, select and deselect events.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        /// <summary>
        /// Setting text only stores it here; TextMeshPro also regenerates the text mesh.
        /// </summary>
        public virtual string text { get => m_text; set => m_text = value; }
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        public TMP_Text textComponent;
        public Graphic placeholder;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public SelectionEvent onDeselect = new SelectionEvent();

        public bool isFocused { get; private set; }
        public int caretPosition { get; set; }

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                caretPosition = Mathf.Min(caretPosition, value.Length);
                UpdateLabel();
                onValueChanged.Invoke(value);
            }
        }

        void UpdateLabel()
        {
            if (textComponent != null) textComponent.text = m_Text;
            if (placeholder != null) placeholder.enabled = m_Text.Length == 0;
        }

        protected virtual void Start() => UpdateLabel();

        /// <summary>Caret to the end of its line (the next line break, or the end of the text).</summary>
        public void MoveToEndOfLine(bool shift, bool ctrl)
        {
            // shift is ignored here, whereas TMP extends the selection with it.
            int end = m_Text.IndexOf('\n', Mathf.Min(caretPosition, m_Text.Length));
            caretPosition = ctrl || end < 0 ? m_Text.Length : end;
        }

        /// <summary>Focuses the field for typing; as in TMP it also becomes the selected object.</summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject && !es.alreadySelecting) es.SetSelectedGameObject(gameObject);
            // Focus and caret change at once here; TMP applies the activation on its next
            // LateUpdate.
            if (isFocused) return;
            isFocused = true;
            caretPosition = m_Text.Length;
        }

        /// <summary>Ends editing (onEndEdit) and, if it is the selected object, gives up the selection (onDeselect).</summary>
        public void DeactivateInputField(bool clearSelection = false)
        {
            if (isFocused)
            {
                isFocused = false;
                UpdateLabel();
                onEndEdit.Invoke(m_Text);
            }
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject == gameObject && !es.alreadySelecting) es.SetSelectedGameObject(null);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            onSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            onDeselect.Invoke(m_Text);
        }
    }
}
