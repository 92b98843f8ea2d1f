// Stand-in for Unity UI's Selectable controls (Button, Slider, InputField) with their change events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        /// <summary>
        /// Read-only here; Unity's interactable can also be set.
        /// </summary>
        [field: SerializeField]
        public bool interactable { get; } = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue = 0f;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;
        private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return _onValueChanged; }
        }

        /// <summary>
        /// minValue and maxValue cannot be set here, unlike Unity's Slider, and wholeNumbers
        /// rounding is absent too.
        /// </summary>
        public float minValue
        {
            get { return _minValue; }
        }

        public float maxValue
        {
            get { return _maxValue; }
        }

        public float value
        {
            get { return _value; }
            set
            {
                var clamped = Mathf.Clamp(value, _minValue, _maxValue);
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                _onValueChanged.Invoke(clamped);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = "";
        private OnChangeEvent _onValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return _onValueChanged; }
        }

        /// <summary>
        /// Write-only here; Unity's InputField text can also be read.
        /// </summary>
        public string text
        {
            set
            {
                var text = value ?? "";
                if (text == _text)
                {
                    return;
                }
                _text = text;
                _onValueChanged.Invoke(text);
            }
        }
    }
}
