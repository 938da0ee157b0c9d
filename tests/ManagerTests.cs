/*
 * Checks the managers that sit between the plug and its host or the engine: NativeManager's
 * message dispatch, the Android bridge and vibrator calls, UIManager's panel placement and
 * closing, SoundManager's music fade and its five sound sources, and PackageShowManager's overlay.
 * Each test takes a fresh Harness for a clean engine and a captured console. Calls that go out to
 * the host are checked as "[Android]" lines in h.Output, and the overlay as a "[GUI.Box]" line.
 * Destruction shows only after Loop.Frame, so the UI test advances a frame before each check of
 * destroyed objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The native bridge, the vibrator, and the UI, sound and overlay managers.</summary>
public class ManagerTests
{
    [Fact]
    public void Host_messages_reach_every_handler_registered_for_their_msg()
    {
        using Harness h = new Harness();
        GameObject receiver = new GameObject("PlugReceiver");
        NativeManager native = receiver.AddComponent<NativeManager>();
        // A message whose msg is CallBack_NativeLogin is expected to fill the token and
        // enterSceneID from the same JSON object.
        receiver.SendMessage("NativeMessageEvent", "{\"msg\":\"CallBack_NativeLogin\",\"token\":\"T1\",\"enterSceneID\":\"1020\"}");
        Assert.Equal("T1", Singleton<GlobalDataManager>.Instance.global_user_info.token);
        Assert.Equal("1020", Singleton<GlobalDataManager>.Instance.global_user_info.enterSceneID);

        List<string> got = new List<string>();
        System.Action<string> first = (string msg) => { got.Add("first"); };
        System.Action<string> second = (string msg) => { got.Add("second"); };
        native.registerNativeEvent("pay", first);
        native.registerNativeEvent("pay", second);
        // Trace of the calls: the first pay reaches both handlers in registration order; after
        // first is removed, only second gets pay; other and the message without msg reach neither;
        // and the last pay reaches none. That gives first, second, second.
        receiver.SendMessage("NativeMessageEvent", "{\"msg\":\"pay\"}");
        native.unregisterNativeEvent("pay", first);
        receiver.SendMessage("NativeMessageEvent", "{\"msg\":\"pay\"}");
        receiver.SendMessage("NativeMessageEvent", "{\"msg\":\"other\"}");
        // A message without msg is expected to leave the stored token as T1 and to log no error.
        receiver.SendMessage("NativeMessageEvent", "{\"token\":\"T2\"}");
        native.unregisterNativeEvent("pay", second);
        receiver.SendMessage("NativeMessageEvent", "{\"msg\":\"pay\"}");

        Assert.Equal(new[] { "first", "second", "second" }, got);
        Assert.Equal("T1", Singleton<GlobalDataManager>.Instance.global_user_info.token);
        Assert.DoesNotContain("ERROR", h.Output);
    }

    [Fact]
    public void Android_registers_its_receiver_quits_and_vibrates_through_the_host()
    {
        using Harness h = new Harness();
        AndroidNativeManager android = new GameObject("PlugReceiver").AddComponent<AndroidNativeManager>();
        // QuitPlug is expected to go through the host activity and leave Application.isQuit false.
        android.QuitPlug();
        VibratorImp.Instance.StartVibrator(200);
        VibratorImp.Instance.LoopStartVibrator(new long[] { 200, 1000 }, 0);
        VibratorImp.Instance.StopVibrator();

        Assert.Contains("[Android] com.unity3d.player.UnityPlayer.currentActivity.SetUnityReceiver(PlugReceiver)", h.Output);
        Assert.Contains("[Android] com.unity3d.player.UnityPlayer.currentActivity.QuitPlug()", h.Output);
        Assert.False(Application.isQuit);
        Assert.Contains("[Android] tool.foldcc.unitytools.Vibrator.StartVibrator(200)", h.Output);
        Assert.Contains("[Android] tool.foldcc.unitytools.Vibrator.LoopStartVibrator([200,1000], 0)", h.Output);
        Assert.Contains("[Android] tool.foldcc.unitytools.Vibrator.StopVibrator()", h.Output);
    }

    [Fact]
    public void UIManager_places_panels_by_anchor_and_layer_and_closes_them()
    {
        using Harness h = new Harness();
        UIManager ui = SingletonBehaviour<UIManager>.Instance;
        Transform root = GameObject.Find("mainui").transform;
        // The expected child order under mainui is the Bottom-layer panel, then the Top-layer
        // panel, then the panel added with no layer.
        GameObject first = ui.OpenUI<GameObject>("testpanel", ResourceFrom.global, Anchor.Full_Screen, UILayer.Top, true);
        GameObject second = new GameObject("second");
        ui.AddUI(second, Anchor.Right_Bottom);
        GameObject bottom = new GameObject("bottom");
        ui.AddUI(bottom, Anchor.Left_Top, UILayer.Bottom);

        Assert.Equal(new[] { bottom, first, second }, root.children.Take(3).Select(child => child.gameObject));
        RectTransform full = (RectTransform)first.transform;
        // Full_Screen anchors stretch from (0,0) to (1,1), while Right_Bottom pins both anchors to
        // (1,0).
        Assert.Equal((0f, 0f, 1f, 1f), (full.anchorMin.x, full.anchorMin.y, full.anchorMax.x, full.anchorMax.y));
        RectTransform corner = (RectTransform)second.transform;
        Assert.Equal((1f, 0f, 1f, 0f), (corner.anchorMin.x, corner.anchorMin.y, corner.anchorMax.x, corner.anchorMax.y));

        GameObject loose = new GameObject("loose");
        // loose is parented by hand instead of through AddUI, yet closing it by name is expected
        // to destroy it too.
        loose.transform.SetParent(root);
        UIManager.CloseUI("testpanel");
        UIManager.CloseUI("loose");
        UIManager.CloseUI(bottom);
        Loop.Frame();
        Assert.False(first || loose || bottom);
        Assert.True(second);

        // OnReleaseUI is expected to destroy every remaining child of mainui, second among them.
        UIManager.OnReleaseUI();
        Loop.Frame();
        Assert.Equal(0, root.childCount);
    }

    [Fact]
    public void SoundManager_fades_music_shares_five_sound_sources_and_resumes_what_was_playing()
    {
        using Harness h = new Harness();
        SoundManager sound = SingletonBehaviour<SoundManager>.Instance;
        sound.PlayMusic(ResourceFrom.global, "music_a", true, 0.8f, false, true);
        AudioSource old = sound.mMusics[0];
        Assert.True(old.isPlaying);
        Assert.Equal(0.8f, old.volume);

        // With fading on, the old source moves to index 1 and the new one starts at volume 0,
        // rising to 1 while the old one fades out and stops.
        sound.PlayMusic(ResourceFrom.global, "music_b", true, 1f, true, true);
        Assert.Same(old, sound.mMusics[1]);
        Assert.Equal(0f, sound.mMusics[0].volume);
        h.RunUntil(() => !old.isPlaying, "the fade");
        Assert.Equal(1f, sound.mMusics[0].volume);

        // Six plays share five sources, so all five are expected to be playing.
        for (int i = 0; i < 6; i++) sound.PlaySound(ResourceFrom.global, "click", false, 1f, 0f, true);
        Assert.All(sound.mSounds, source => Assert.True(source.isPlaying));
        // Each StopSound call is expected to stop one click source, the first two in order.
        sound.StopSound("click");
        sound.StopSound("click");
        Assert.Equal(new[] { false, false, true, true, true }, sound.mSounds.Select(source => source.isPlaying));
        // The next play is expected to take the first free source, index 0.
        sound.PlaySound(ResourceFrom.global, "click", false, 1f, 0f, true);
        Assert.True(sound.mSounds[0].isPlaying);

        sound.PauseSound();
        Assert.DoesNotContain(sound.mMusics.Concat(sound.mSounds), source => source.isPlaying);
        sound.StopPauseSound();
        // Seven sources: the two music sources, then the five sound sources. Resume restarts only
        // what played before the pause: music 0, and sound sources 0, 2, 3 and 4. Music 1 had
        // faded out and sound 1 was stopped.
        Assert.Equal(new[] { true, false, true, false, true, true, true },
            sound.mMusics.Concat(sound.mSounds).Select(source => source.isPlaying));
        sound.StopMusic("music_b");
        Assert.False(sound.mMusics[0].isPlaying);
        // Sound source 1 is the only free one, so it is expected to take this sound and keep 0.5
        // as its delay.
        sound.PlaySound(ResourceFrom.global, "click", false, 1f, 0.5f, true);
        Assert.Equal(0.5f, sound.mSounds[1].delay);
    }

    [Fact]
    public void The_overlay_shows_frames_per_second_and_the_config_versions()
    {
        using Harness h = new Harness();
        GameConfig.gPlug_Conf = new json_plug_conf { channel_id = 3, server_code_version = 4, sdk_code_version = 5, sdk_bundle_version = 6 };
        new GameObject("overlay").AddComponent<PackageShowManager>();
        // Four frames of 0.25 seconds make one second, so the overlay is expected to show 4 frames
        // per second, followed by the four values set above in order.
        for (int i = 0; i < 4; i++) Loop.Frame(0.25f);
        Assert.Contains("[GUI.Box] @FPS :4,渠道ID:3,服务器代码版本:4,SDK代码版本:5,SDK资源版本:6", h.Output);
    }
}
