/*
 * Sends receiver registration, quit and vibration to native functions that are linked into the iOS
 * app binary through the __Internal import.
 */
using UnityEngine;

public class IOSNativeManager : NativeManager
{
    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "IOS_SetUnityReceiver")]
    static extern void IOS_SetUnityReceiver(string objName);

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "IOS_QuitPlug")]
    static extern void IOS_QuitPlug();

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "IOS_Vibrator")]
    static extern void IOS_Vibrator();

    protected override void registerUnityReceiver()
    {
        IOS_SetUnityReceiver(gameObject.name);
    }

    public override void QuitPlug()
    {
        // The logic state goes back to "Init" before the native side is told to quit.
        SingletonBehaviour<LogicManager>.Instance.GoToState("Init");
        IOS_QuitPlug();
    }

    public override void OpenVibrator()
    {
        IOS_Vibrator();
    }
}
