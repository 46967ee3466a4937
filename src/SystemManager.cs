/*
 * Broadcasts a method name by SendMessage to every GameObject that FindObjectsOfType returns a
 * MonoBehaviour for. Objects without a matching method are skipped quietly because of
 * DontRequireReceiver.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemManager : MonoSingleton<SystemManager>
{
    void Start()
    {
    }

    void Update()
    {
    }

    public static void SendProtocalMSG(string methodString, params object[] parameters)
    {
        // The HashSet collapses GameObjects that carry several MonoBehaviours into one entry. Each
        // object is messaged once, and SendMessage then reaches every script on it.
        HashSet<GameObject> activeObjects = new HashSet<GameObject>();
        Component[] findObjects = (Component[])GameObject.FindObjectsOfType(typeof(MonoBehaviour));
        for (int i = 0; i < findObjects.Length; i++)
            activeObjects.Add(findObjects[i].gameObject);

        foreach (var act in activeObjects)
        {
            // With no arguments or a null array, no argument is sent. With one argument, that
            // value is sent. With two or more, the whole object[] is sent as a single argument.
            if (parameters != null)
            {
                if (parameters.Length == 0)
                    act.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
                else if (parameters.Length == 1)
                    act.SendMessage(methodString, parameters[0], SendMessageOptions.DontRequireReceiver);
                else
                    act.SendMessage(methodString, parameters, SendMessageOptions.DontRequireReceiver);
            }
            else
                act.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
        }
    }
}
