// Stand-in for the IronSource ads manager (no ads are shown).
using UnityEngine;

public class IronSourceManager : MonoBehaviour
{
    public static IronSourceManager instance;

    public bool Deliver { get; set; } = true;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
