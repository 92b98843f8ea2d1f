using UnityEngine;

/// <summary>
/// Scene singleton base: the instance registers itself on Awake and is looked up in the scene
/// (inactive objects included) when asked for before that.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>(true);
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        _instance = this as T;
        InternalInit();
    }

    private void OnDestroy()
    {
        InternalOnDestroy();
        if (_instance == this)
        {
            _instance = null;
        }
    }

    protected abstract void InternalInit();

    protected abstract void InternalOnDestroy();
}
