/*
 * Draws a strip at the bottom of the screen with a frame count, refreshed about once a second, and
 * the version numbers from the config.
 */
using UnityEngine;

public class PackageShowManager : SingletonBehaviour<PackageShowManager>
{
    private int FPS_count = 0;
    private float Time_count = 0f;
    private int FPS = 60;

    private void Update()
    {
        FPS_count++;
        Time_count += Time.deltaTime;

        // Once a second has built up, the frame count becomes FPS. For example, 57 frames over
        // 1.02 s gives 57, and the reset throws away the extra 0.02 s.
        if (Time_count >= 1f)
        {
            FPS = FPS_count;
            FPS_count = 0;
            Time_count = 0f;
        }
    }

    private void OnGUI()
    {
        string text = "@FPS :" + FPS.ToString();
        if (GameConfig.gPlug_Conf.need_request_serverlist)
        {
            text = text + ",渠道ID:" + GameConfig.gPlug_Conf.channel_id.ToString();
        }
        text = text + ",服务器代码版本:" + GameConfig.gPlug_Conf.server_code_version.ToString();
        text = text + ",SDK代码版本:" + GameConfig.gPlug_Conf.sdk_code_version.ToString();
        text = text + ",SDK资源版本:" + GameConfig.gPlug_Conf.sdk_bundle_version.ToString();
        

        GUIStyle tips = new GUIStyle(GUI.skin.box);
        tips.alignment = TextAnchor.MiddleCenter;
        tips.fontSize = 22;
        // The 60-pixel strip starts 2 px left of the screen and is 4 px wider than it, so its side
        // borders fall off-screen.
        GUI.Box(new Rect(-2f, Screen.height - 60, Screen.width + 4, 60), text, tips);
    }
}
