/*
 * Follows the plug's download mode through the state machine. ServePlugResources writes a
 * zip-format bundle, a resource table and a config.txt listing both into the harness's files
 * folder, and GameServer serves that folder under /files/. With gResourceLocation set to
 * Dynamic_Resource, the tests expect those files to be checked, fetched into persistentDataPath
 * and loaded. The runs are traced by the harness's state name, its console output and the notice
 * panel. The server holds no game config, so each run ends at the game check's retry notice.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using Xunit;

/// <summary>Download mode: the plug's resources checked, fetched into the cache and loaded, as the FSM runs them.</summary>
public class DownloadTests
{
    static NoticePanel Notice => SingletonUI<NoticePanel>.Instance;

    // The plug's resource set on the server: one bundle holding a text asset and an image, and its Game_Res table.
    static void ServePlugResources(string files)
    {
        string plug = Directory.CreateDirectory(Path.Combine(files, "ar_plug_res")).FullName;
        using (ZipArchive zip = ZipFile.Open(Path.Combine(plug, "ui.bundle"), ZipArchiveMode.Create))
        {
            using (StreamWriter entry = new StreamWriter(zip.CreateEntry("hello.txt").Open()))
                entry.Write("hi from the bundle");
            zip.CreateEntry("icon.png");
        }
        // Each row maps a resource name to its bundle and the asset name inside it: config_hello
        // to hello and texture_icon to icon, both in ui.
        File.WriteAllText(Path.Combine(plug, "plugconf.txt"), "res_name\tbundle_name\tbundle_res_name\nconfig_hello\tui\thello\ntexture_icon\tui\ticon\n");
        // Two entries keyed by md5: the ui bundle, and plugconf with is_ardata 1. Their net paths
        // are fetched under the download_url that getPath returns, which is the /files/ prefix.
        File.WriteAllText(Path.Combine(plug, "config.txt"),
            "bundle_md5\tbundle_name\tbundle_size\tbundle_net_path\tbundle_local_path\tbundle_really_name\tis_ardata\n" +
            "md5ui\tui\t1\tar_plug_res/ui.bundle\tar_plug_res/ui.bundle\tui.bundle\t0\n" +
            "md5conf\tplugconf\t1\tar_plug_res/plugconf.txt\tar_plug_res/plugconf.txt\tplugconf.txt\t1\n");
        ResourceManager.gResourceLocation = ResourceLocation.Dynamic_Resource;
    }

    [Fact]
    public void An_empty_cache_is_filled_and_loaded_and_the_next_check_downloads_nothing()
    {
        using Harness h = new Harness();
        ServePlugResources(h.files);
        h.Start();
        h.RunUntil(() => h.State == "DownResource_Bundles_Plug", "the download");
        // The cache starts empty, so both rows of config.txt are expected to be downloaded.
        Assert.Equal(2, MainLogic_CheckPlugResource.gDownPlugResourceList.Count);

        // The game's config.txt is not on the server: its check opens the retry notice.
        h.RunUntil(() => Notice.gameObject.activeSelf, "the game's check");
        Assert.Equal(Const_Notice.cNetError, Notice.text.text);
        Assert.Equal("CheckGameResource", h.State);
        string cache = Path.Combine(Application.persistentDataPath, "ar_plug_res");
        // The cached config.txt is expected to be written no earlier than the bundle it lists.
        Assert.True(File.GetLastWriteTimeUtc(Path.Combine(cache, "config.txt")) >= File.GetLastWriteTimeUtc(Path.Combine(cache, "ui.bundle")));
        Assert.True(File.Exists(Path.Combine(cache, "plugconf.txt")));

        ResourceManager resources = SingletonBehaviour<ResourceManager>.Instance;
        Assert.Equal("hi from the bundle", resources.GetResource<TextAsset>(ResourceFrom.global, "config/", "hello").text);
        Assert.NotNull(resources.GetResource<Sprite>(ResourceFrom.global, SourceType.Texture, "icon"));
        Data_Bundle ui = ReadTable.Read<Dictionary<string, Data_Bundle>>(File.ReadAllText(Path.Combine(cache, "config.txt")))["md5ui"];
        // again starts non-null so that a callback passing null shows. The loaded bundle is
        // expected to be reused, null handed back, and its count raised to 2.
        BundleRequest again = new BundleRequest(null, null, null);
        resources.LoadResourceBundle(ResourceSource.plug, ui, (BundleRequest request) => { again = request; });
        Assert.Null(again);
        Assert.Equal(2, resources.mTotalBundles["md5ui"].count);

        // Restart keeps both the data folder and the captured console, so the second run finds the
        // cache filled. Across both runs, the output should hold exactly one entry into the
        // download state.
        h.Restart();
        h.RunUntil(() => h.State == "CheckGameResource", "the second start");
        Assert.Empty(MainLogic_CheckPlugResource.gDownPlugResourceList);
        Assert.Single(Regex.Matches(h.Output, "enter DownResource_Bundles_Plug"));
    }

    [Fact]
    public void A_failed_fetch_opens_the_retry_notice_and_a_failed_write_the_disk_full_one()
    {
        using Harness h = new Harness();
        ServePlugResources(h.files);
        string bundle = Path.Combine(h.files, "ar_plug_res", "ui.bundle");
        // The bundle is moved away so that the first fetch fails before anything is written.
        File.Move(bundle, bundle + ".away");
        string blocker = Path.Combine(Application.persistentDataPath, "file");
        File.WriteAllText(blocker, string.Empty);
        // A plain file now stands where the data folder should be, so any write beneath that path
        // fails.
        Application.persistentDataPath = blocker;
        h.Start();
        h.RunUntil(() => Notice.gameObject.activeSelf, "the fetch's notice");
        Assert.Equal(Const_Notice.cNetError, Notice.text.text);

        File.Move(bundle + ".away", bundle);
        // With the bundle back, the retry fetches it, and the write into the blocked path fails
        // instead. This is expected to give the second notice while the state stays on the
        // download.
        Notice.okButton.onClick.Invoke();
        h.RunUntil(() => Notice.gameObject.activeSelf, "the write's notice");
        Assert.Equal(Const_Notice.cDownError, Notice.text.text);
        Assert.Equal("DownResource_Bundles_Plug", h.State);
    }
}
