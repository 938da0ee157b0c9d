/*
 * Gets the current Android activity from the Unity player class, then forwards receiver
 * registration and quit requests to it as Java method calls.
 */
using UnityEngine;

public class AndroidNativeManager : NativeManager
{
    private AndroidJavaClass mAndroidJC;
    private AndroidJavaObject mAndroidJO;

    protected override void DoInit()
    {
        mAndroidJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mAndroidJO = mAndroidJC.GetStatic<AndroidJavaObject>("currentActivity");

        // Runs last because base.DoInit calls registerUnityReceiver, which needs mAndroidJO to be
        // set.
        base.DoInit();
    }

    protected override void registerUnityReceiver() 
    {
        mAndroidJO.Call("SetUnityReceiver", gameObject.name);
    }

    public override void QuitPlug()
    {
        mAndroidJO.Call("QuitPlug");
    }
}
