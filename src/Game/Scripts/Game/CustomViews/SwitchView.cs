/*
 * On/off switch built on a Slider, where the slider resting at minValue means on. Awake subscribes
 * to slider changes, and each change restyles the fill and labels and then raises SwitchDone with
 * the new state. InitializeSwitchView applies a starting state to both the visuals and the slider.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Game.CustomViews
{
    public class SwitchView : MonoBehaviour
    {
        [SerializeField] private Image _fill;
        [SerializeField] private TextMeshProUGUI _offLabel;
        [SerializeField] private TextMeshProUGUI _onLabel;
        [SerializeField] private Slider _slider;
        [SerializeField] private Color _fillColor;

        public event Action<bool> SwitchDone;

        public bool IsOn
        {
            // The getter reads the slider, while the private setter only restyles the fill and
            // labels and does not move the slider.
            get => _slider.value == _slider.minValue;
            private set
            {
                // On shows a clear fill with only the "on" label, and off shows _fillColor with
                // only the "off" label.
                _fill.color = value ? Color.clear : _fillColor;
                _offLabel.text = value ? "" : "off";
                _onLabel.text = value ? "on" : "";
            }
        }

        private void Awake()
        {
            _slider.onValueChanged.AddListener(HandleValueChanged);
        }

        public void InitializeSwitchView(bool isOn)
        {
            IsOn = isOn;
            // Writing a different value to a Unity Slider fires onValueChanged, so after Awake
            // this can also raise SwitchDone.
            _slider.value = isOn ? _slider.minValue : _slider.maxValue;
        }


        private void HandleValueChanged(float value)
        {
            IsOn = _slider.value == _slider.minValue;
            SwitchDone?.Invoke(IsOn);
        }
    }
}
