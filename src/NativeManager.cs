/*
 * Passes JSON messages from the native platform to handlers chosen by each message's "msg" field,
 * and subclasses tell the platform which object receives them. DoInit registers the login handler,
 * which parses the message into user_info and stores it globally, and then registers the receiver.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

[System.Serializable]
public class NativeInfo
{
    public string phoneNum;
    public string orgID;
    public string isScCmcc;
    public string customerLongitude;
    public string customerLatitude;
    public int userID;
    public string bundleid;
    public string vip;
    public int enterSceneID;
}

public class NativeManager : SingletonBehaviour<NativeManager>
{
    Dictionary<string, System.Action<string>> msgHandlers = new Dictionary<string, System.Action<string>>();

    protected override void DoInit()
    {
        // The handler is registered before the receiver, so a login message already has a handler
        // from the first delivery.
        registerNativeEvent("CallBack_NativeLogin", CallBack_NativeLogin);

        registerUnityReceiver();
    }

    protected override void DoDestroy()
    {
        unregisterNativeEvent("CallBack_NativeLogin", CallBack_NativeLogin);
    }

    public virtual void OpenVibrator()
    { 

    }

    protected virtual void registerUnityReceiver()
    { 
    }

    protected void NativeMessageEvent(string msg)
    {
        FJsonData fJsonData = FJsonData.CreateData(msg);
        string type = fJsonData.GetValueOfString("msg");
        
        // A message with no "msg" string, or with a type nobody registered, is dropped. Each
        // handler gets the whole raw JSON, not just the type.
        if (type != null && msgHandlers.ContainsKey(type))
        {
            msgHandlers[type](msg);
        }
    }

    public void registerNativeEvent(string type, System.Action<string> action)
    {
        if (msgHandlers.ContainsKey(type))
        {
            // Registering the same action twice makes it run twice per message. Unregistering
            // removes one copy, and a type whose delegate becomes empty is removed.
            msgHandlers[type] += action;
        }
        else
        {
            msgHandlers.Add(type, action);
        }
    }

    public void unregisterNativeEvent(string type, System.Action<string> action)
    {
        if (msgHandlers.ContainsKey(type))
        {
            msgHandlers[type] -= action;
            if (msgHandlers[type] == null)
            {
                msgHandlers.Remove(type);
            }
        }
    }

    public virtual void QuitPlug()
    { 
    }

    protected void CallBack_NativeLogin(string info)
    {
        Singleton<GlobalDataManager>.Instance.global_user_info = JsonUtility.FromJson<user_info>(info);
    }
}
