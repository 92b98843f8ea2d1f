/*
 * On Start, sets the sibling TextAdapter's text to the localized value for key, and does nothing
 * if no LocalizationManager instance exists yet.
 */
using UnityEngine;
using Assets.Scripts.UI;

namespace Assets.Core.HyperEngine.Scripts.Engine.Localization
{
    [RequireComponent(typeof(TextAdapter))]
    public class LocalizedText : MonoBehaviour
    {
        public string key;

        private void Start()
        {
            if (LocalizationManager.instance == null)
            {
                return;
            }

            GetComponent<TextAdapter>().text = LocalizationManager.instance.GetLocalizedValue(key);
        }
    }
}
