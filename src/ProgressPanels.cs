/*
 * Two panels run resource steps as coroutines and show a percentage through the format's {0}.
 * DownProgressPanel downloads the list that a check action left in its static fields, writes each
 * file into the cache, and writes the matching config.txt only after every file has succeeded.
 * LoadProgressPanel then reads that config.txt to load each bundle in turn, and registers the
 * source's resource table. Each panel calls over once its work is done. A failed download or write
 * opens a notice that offers either a retry, which reruns the whole step, or leaving the plug.
 */
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Tasks.Actions;
using UnityEngine;

/// <summary>
/// Loads a source's bundles from the cache, in the order of its cached config.txt, then its Game_Res table; in editor
/// mode there is nothing to load.
/// </summary>
public class LoadProgressPanel : SingletonUI<LoadProgressPanel>
{
    public void Open(string format, ResourceSource source, System.Action over)
    {
        // 0% is shown at once, before the coroutine reaches its first yield.
        Show(string.Format(format, 0));
        StartCoroutine(LoadBundles(format, source, over));
    }

    private IEnumerator LoadBundles(string format, ResourceSource source, System.Action over)
    {
        if (ResourcesHelper.IsDownloadBundle())
        {
            Dictionary<string, Data_Bundle> bundles = ReadTable.Read<Dictionary<string, Data_Bundle>>(
                FileTable.ReadFile(ResourcesHelper.GetResourcePath(source, "config.txt", ResourceLocation.Local_Bundle_Cache)));
            int loaded = 0;
            foreach (Data_Bundle data in bundles.Values)
            {
                // Files (is_ardata 1) and bundles already loaded give no request to wait on.
                BundleRequest request = null;
                SingletonBehaviour<ResourceManager>.Instance.LoadResourceBundle(source, data, (BundleRequest r) => { request = r; });
                // A null request means there is nothing to wait on. Otherwise isDone is polled
                // once a frame, and the first call that finds it done also runs the bundle
                // callback.
                while (request != null && !request.isDone)
                {
                    yield return null;
                }
                loaded++;
                // Example: after the 3rd of 4 bundles the panel shows 75%; integer division rounds
                // down.
                text.text = string.Format(format, loaded * 100 / bundles.Count);
            }

            // The plug reads its own resource table, while lobby and game share the common one.
            string res_table = source == ResourceSource.plug ? GameDefine.cPlugResourceBundle : GameDefine.cCommonResourceBundle;
            SingletonBehaviour<ResourceManager>.Instance.LoadGameRes(source, ReadTable.Read<Dictionary<string, Game_Res>>(
                FileTable.ReadFile(ResourcesHelper.GetResourcePath(source, res_table, ResourceLocation.Local_Bundle_Cache))));
        }

        // In editor mode the coroutine comes straight here without yielding, so over runs inside
        // the StartCoroutine call.
        text.text = string.Format(format, 100);
        over();
    }
}

/// <summary>
/// Fetches the files that the check listed into the cache, then writes the new config.txt last.
/// </summary>
public class DownProgressPanel : SingletonUI<DownProgressPanel>
{
    public void Open(string format, ResourceSource source, System.Action over)
    {
        Show(string.Format(format, 0));
        StartCoroutine(DownBundles(format, source, over));
    }

    private IEnumerator DownBundles(string format, ResourceSource source, System.Action over)
    {
        // Game is the default. Plug and lobby replace both the list and its config together, so
        // the two always come from the same check.
        List<Data_Bundle> list = MainLogic_CheckGameResource.gDownGameResourceList;
        byte[] config = MainLogic_CheckGameResource.gGameResourceList_Config;
        if (source == ResourceSource.plug)
        {
            list = MainLogic_CheckPlugResource.gDownPlugResourceList;
            config = MainLogic_CheckPlugResource.gPlugResourceList_Config;
        }
        else if (source == ResourceSource.lobby)
        {
            list = MainLogic_CheckLobbyResource.gDownLobbyResourceList;
            config = MainLogic_CheckLobbyResource.gLobbyResourceList_Config;
        }

        // A retry reopens the whole step, so files that were already fetched are downloaded again.
        System.Action retry = () => { Open(format, source, over); };
        for (int i = 0; i < list.Count; i++)
        {
            WWW www = new WWW(ResourcesHelper.GetResourcePath_Base(ResourceLocation.Net) + list[i].bundle_net_path);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("下载失败:" + list[i].bundle_net_path + " " + www.error);
                SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cNetError, retry, SingletonBehaviour<GlobalManager>.Instance.ExitPlug);
                yield break;
            }
            if (!Write(ResourcesHelper.GetResourcePath_Base(ResourceLocation.Local_Bundle_Cache) + list[i].bundle_local_path, www.bytes, retry))
            {
                yield break;
            }
            // Example: with 5 files, the panel shows 40% after the 2nd one.
            text.text = string.Format(format, (i + 1) * 100 / list.Count);
        }

        // Because config.txt is written last, the cached config.txt stays the one from before this
        // download until every file has been written.
        if (Write(ResourcesHelper.GetResourcePath(source, "config.txt", ResourceLocation.Local_Bundle_Cache), config, retry))
        {
            over();
        }
    }

    /// <summary>
    /// Returns false after the retry notice is already open, so the caller only has to stop.
    /// </summary>
    private bool Write(string path, byte[] bytes, System.Action retry)
    {
        try
        {
            FileTable.WriteFile(path, bytes);
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cDownError, retry, SingletonBehaviour<GlobalManager>.Instance.ExitPlug);
            return false;
        }
    }
}
