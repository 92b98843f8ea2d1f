/*
 * Wires each debug button and the proxy input field to events once in Awake, and every handler
 * forwards to a single event through a null-conditional invoke, so a click with no subscriber does
 * nothing. The proxy field reports on each edit whether its text holds a parsable IP address.
 * Visibility works on two levels, the whole view and an inner panel. The ads button is wired only
 * when an ad manager instance exists at Awake time.
 */
using System;
using System.Net;
using Game.ElroTec.Scripts.Common;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;

namespace Game.Scripts.UI.GameTopPanel
{
    /// <summary>
    /// Debug shortcuts only; it raises events and leaves the actions to its listeners.
    /// </summary>
    public class DebugPanel : MonoBehaviour, IDebugPanelView
    {
        [Header("Debug button:")]
        [SerializeField]
        private Button _debugButton;

        [Header("Panel:")]
        [SerializeField]
        private GameObject _panel;
        [SerializeField]
        private Button _adsButton;
        [SerializeField]
        private Button _resetButton;
        [SerializeField]
        private Button _coinsButton;
        [SerializeField]
        private Button _energyButton;
        [SerializeField]
        private Button _vipButton;
        [SerializeField]
        private Button _expButton;
        [SerializeField]
        private TextAdapter _adsBtnText;
        /// <summary>
        /// Its text is written by SetProxyIp and read back only through onValueChanged.
        /// </summary>
        [SerializeField]
        private InputField _proxyAddress;

        /// <summary>
        /// Write-only, so listeners that flip the ads state must push the new label here.
        /// </summary>
        public string AdsButtonText
        {
            set
            {
                _adsBtnText.text = value;
            }
        }

        public event Action OnDebugButtonClicked;
        public event Action OnAdsButtonClicked;
        public event Action OnResetButtonClicked;
        public event Action OnCoinsButtonClicked;
        public event Action OnEnergyButtonClicked;
        public event Action OnVipButtonClicked;
        public event Action OnExpButtonClicked;
        /// <summary>
        /// The bool says whether a proxy is enabled; the address is the parsed one, or
        /// IPAddress.None when disabled.
        /// </summary>
        public event Action<bool, IPAddress> OnProxyStateChanged;

        private void Awake()
        {
            InitiallizeButtons();
        }   

        private void InitiallizeButtons()
        {
            _debugButton.onClick.AddListener(DebugPanelOnDebugButtonClicked);
            _resetButton.onClick.AddListener(DebugPanelOnResetButtonClicked);
            _coinsButton.onClick.AddListener(DebugPanelOnCoinsButtonClicked);
            _energyButton.onClick.AddListener(DebugPanelOnEnergyButtonClicked);
            _vipButton.onClick.AddListener(DebugPanelOnVipButtonClicked);
            _expButton.onClick.AddListener(DebugPanelOnExpButtonClicked);
            _proxyAddress.onValueChanged.AddListener(OnProxyTextChanged);

            // With no ad manager the ads toggle is hidden and never wired.
            if (IronSourceManager.instance == null)
            {
                _adsButton.gameObject.SetActive(false);
            }
            else
            {
                _adsButton.onClick.AddListener(DebugPanelOnAdsButtonClicked);
                // Shows the state at start; later changes must go through AdsButtonText.
                _adsBtnText.text = IronSourceManager.instance.Deliver ? "Ads On" : "Ads Off";
            }
        }

        public void SetProxyIp(string ip)
        {
            _proxyAddress.text = ip;
        }

        /// <summary>
        /// Each edit reports a state: an address that parses enables the proxy, while empty or
        /// invalid text disables it with IPAddress.None.
        /// </summary>
        private void OnProxyTextChanged(string text)
        {
            // Empty text skips parsing and drops through to the disabled report below.
            if (!string.IsNullOrEmpty(text))
            {
                if (IPAddress.TryParse(text, out IPAddress address))
                {
                    OnProxyStateChanged?.Invoke(true, address);
                    // Returning here keeps the disabled report from firing right after the enabled
                    // one.
                    return;
                }
            }
            OnProxyStateChanged?.Invoke(false, IPAddress.None);
        }

        private void DebugPanelOnAdsButtonClicked()
        {
            OnAdsButtonClicked?.Invoke();
        }

        private void DebugPanelOnResetButtonClicked()
        {
            OnResetButtonClicked?.Invoke();
        }

        private void DebugPanelOnCoinsButtonClicked()
        {
            OnCoinsButtonClicked?.Invoke();
        }

        private void DebugPanelOnEnergyButtonClicked()
        {
            OnEnergyButtonClicked?.Invoke();
        }

        private void DebugPanelOnVipButtonClicked()
        {
            OnVipButtonClicked?.Invoke();
        }

        private void DebugPanelOnExpButtonClicked()
        {
            OnExpButtonClicked?.Invoke();
        }

        private void DebugPanelOnDebugButtonClicked()
        {
            OnDebugButtonClicked?.Invoke();
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);

            // Hiding the view also closes the inner panel, so it does not reopen expanded; showing
            // leaves the panel as it was.
            if (isActive == false)
            {
                // Passing false through SetPanelActive closes the inner panel while the view is
                // hidden.
                SetPanelActive(isActive);
            }
        }

        /// <summary>
        /// Toggles only the inner panel; while the view's game object is inactive, the change stays
        /// invisible until SetActive(true).
        /// </summary>
        public void SetPanelActive(bool isActive)
        {
            _panel.SetActive(isActive);
        }
    }
}
