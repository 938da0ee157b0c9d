/*
 * Skips platform messaging: DoInit passes a locally built login JSON straight to
 * CallBack_NativeLogin, and QuitPlug quits the application.
 */
using UnityEngine;

public class WindowsNativeManager : NativeManager
{
    protected override void DoInit()
    {
        // Random.Range with int arguments excludes 9999, so the padded suffix runs from 0000 to
        // 9998.
        string token = "1816121" + Random.Range(0, 9999).ToString("0000");
        CallBack_NativeLogin("{\"token\":\""+ token + "\",\"enterSceneID\":\"1010\",\"packageID\":\"com.test.map\"}");
    }

    public override void QuitPlug()
    {
        Application.Quit();
    }
}
