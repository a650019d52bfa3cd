/*
 * Reads messageName from incoming JSON and broadcasts the whole JSON under that method name to
 * this object and its children.
 */
using UnityEngine;

public class UnityMessageReceiver : MonoBehaviour
{
    public class MessageBase
    {
        public string messageName;
    }

    void OnUnityMessageReceive(string json)
    {
        var msgBase = JsonUtility.FromJson<MessageBase>(json);
        BroadcastMessage(msgBase.messageName, json, SendMessageOptions.DontRequireReceiver);
    }
}
