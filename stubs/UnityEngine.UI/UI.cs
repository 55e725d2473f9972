// Stand-in for Unity UI (uGUI controls) and the one UIElements type the scripts name: written from the scripts' calls.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the controls: reacts only if interactable, enabled and active.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool IsInteractable()
        {
            return m_Interactable && enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>
        /// eventData is ignored, so any pointer button clicks the button. Unity's Button reacts
        /// only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>
        /// Setting a different value fires onValueChanged.
        /// </summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>
        /// A click flips isOn.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button flips the toggle here. Unity's Toggle reacts only to the left
            // button.
            if (IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue = 0;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged => m_OnValueChanged;
        /// <summary>
        /// Clamped to minValue..maxValue; a change fires onValueChanged.
        /// </summary>
        public float value { get => m_Value; set => Set(value); }

        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (newValue != m_Value)
            {
                m_Value = newValue;
                m_OnValueChanged.Invoke(newValue);
            }
        }
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }
}

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
    }
}
