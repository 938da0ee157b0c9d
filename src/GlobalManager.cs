using UnityEngine;

/// <summary>
/// The plug's start: loads the config, creates the managers and the native manager of the platform, and starts the
/// framework's logic at Init.
/// </summary>
public class GlobalManager : SingletonBehaviour<GlobalManager>
{
    protected override void DoInit()
    {
        gameObject.AddComponent<ResourceManager>();
        GameConfig.LoadConf();

        gameObject.AddComponent<UIManager>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<EncryManager>();
        gameObject.AddComponent<MessageManager>();
        gameObject.AddComponent<OpcodeManager>();
        gameObject.AddComponent<PlugStateManager>();
        gameObject.AddComponent<GloSceneManager>();
#if UNITY_ANDROID
        gameObject.AddComponent<AndroidNativeManager>();
#elif UNITY_IOS
        gameObject.AddComponent<IOSNativeManager>();
#else
        gameObject.AddComponent<WindowsNativeManager>();
#endif
        if (GameConfig.gPlug_Conf.show_package_version)
        {
            gameObject.AddComponent<PackageShowManager>();
        }

        gameObject.AddComponent<LogicManager>().GoToState("Init");
    }

    public void ExitPlug()
    {
        SingletonBehaviour<NativeManager>.Instance.QuitPlug();
    }
}
