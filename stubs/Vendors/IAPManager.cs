// Stand-in for the game's billing manager (IAPManager): initialises with no purchases and never grants a subscription.
using System;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    private static Action<bool> _isSubscribed;

    public static event Action<bool> IsSubscribed
    {
        add { _isSubscribed += value; }
        remove { _isSubscribed -= value; }
    }

    public bool IsSubscribeChecked { get; private set; }

    public bool IsSubscribedAfterInit { get; set; }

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

    public void InitIAP()
    {
        IsSubscribeChecked = true;
        IsSubscribedAfterInit = false;
        Debug.Log("[IAP] initialised (billing stand-in: no purchases)");
    }

    internal static void ResetStatics()
    {
        instance = null;
        _isSubscribed = null;
    }
}
