using UnityEngine;

public class VibratorImp
{
    AndroidJavaObject VibratorInstance;

    private static VibratorImp vibratorImp = null;
    public VibratorImp() { }
    public static VibratorImp Instance
    {
        get
        {
            // Set up again until a Java setup has given the plugin object.
            if (vibratorImp == null || vibratorImp.VibratorInstance == null)
            {
                vibratorImp = new VibratorImp();
                // The activity and class handles are disposed after use; only VibratorInstance
                // keeps a Java reference alive.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (var pluginClass = new AndroidJavaClass("tool.foldcc.unitytools.Vibrator"))
                        {
                            if (pluginClass != null)
                            {
                                // Init's bool result is ignored, so a failed native init is not
                                // reported here.
                                vibratorImp.VibratorInstance = new AndroidJavaObject("tool.foldcc.unitytools.Vibrator");
                                vibratorImp.VibratorInstance.Call<bool>("Init", activity);
                            }
                        }
                    }
                }

                // Set only when the plugin class lookup succeeded; while it stays null every vibrate
                // call below throws, and the next access tries the setup again.
                if (vibratorImp.VibratorInstance == null)
                {
                    Debug.LogError("Init vibrator service err");
                }
            }

            return vibratorImp;
        }
    }

    /// <summary>
    /// 震动一次
    /// </summary>
    /// <param name="ms">ms is the vibration time</param>
    public void StartVibrator(int ms)
    {
        VibratorInstance.Call("StartVibrator",ms);
    }
    /// <summary>
    /// 开始震动
    /// </summary>
    /// <param name="msArray">时间数组，如{200,1000,200,2000} 0-200ms 震动，200-1000 静止，1000-1000+200 震动，1000+200-1000+200+2000 静止</param>
    /// <param name="repeat">(默认是-1)值为 -1 时， 不循环执行，可以通过StopVibrator方法终止震动，值为 >=0 时 循环执行下标</param>
    public void LoopStartVibrator(long[] msArray, int repeat = -1)
    {
        // With repeat -1 the pattern plays once; a value of 0 or more loops from that index until
        // StopVibrator.
        VibratorInstance.Call("LoopStartVibrator", msArray,repeat);
    }

    //停止震动（必须在 LoopStartVibrator 震动间执行）
    public void StopVibrator()
    {
        VibratorInstance.Call("StopVibrator");
    }
}
