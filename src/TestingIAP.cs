/*
 * Starts the assigned IAPManager when the scene starts.
 */
using System.Collections;
using UnityEngine;

public class TestingIAP : MonoBehaviour
{
    public IAPManager manager;

    void Start()
    {
        manager.InitIAP();
    }

    /// <summary>
    /// Prints the manager's object name once per scaled second, twenty times.
    /// </summary>
    IEnumerator Printer()
    {
        int i = 0;
        while (i < 20)
        {
            yield return new WaitForSeconds(1);
            print(manager.gameObject.name);
            i++;
        }
    }
}
