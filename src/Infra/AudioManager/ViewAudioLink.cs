using UnityEngine;
using UnityEngine.UI;

namespace Infra.AudioManager
{
    /// <summary>
    /// Gives every button under this object the click sound.
    /// </summary>
    public class ViewAudioLink : MonoBehaviour
    {
        public IViewAudioManager ViewAudioManager
        {
            set
            {
                foreach (var button in GetComponentsInChildren<Button>(true))
                {
                    button.onClick.AddListener(() => value.PlaySound(ClassicAudioNames.ButtonClicked));
                }
            }
        }
    }
}
