using UnityEngine;

/// <summary>
/// Where resources are: the download address, or the cache under persistentDataPath; a folder per source, the plug's
/// own and "scene_mould" for lobby and game, as ResourceManager names them.
/// </summary>
public class ResourcesHelper
{
    public static bool IsDownloadBundle()
    {
        return ResourceManager.gResourceLocation == ResourceLocation.Dynamic_Resource;
    }

    public static string GetResourcePath_Base(ResourceLocation location)
    {
        if (location == ResourceLocation.Net)
        {
            return GameConfig.cDownAddress;
        }
        return Application.persistentDataPath + "/";
    }

    /// <summary>
    /// With is_www a local path is given as a file URL, for WWW.
    /// </summary>
    public static string GetResourcePath(ResourceSource source, string scene_name, string mould_id, string file, ResourceLocation location, bool is_www)
    {
        string folder = source == ResourceSource.plug ? "ar_plug_res/" : (scene_name + "_" + mould_id).ToLower() + "/";
        string path = GetResourcePath_Base(location) + folder + file;
        return is_www && location != ResourceLocation.Net ? "file://" + path : path;
    }

    /// <summary>
    /// The path of a source's file, for the scene entered now.
    /// </summary>
    public static string GetResourcePath(ResourceSource source, string file, ResourceLocation location)
    {
        enter_scene_info info = Singleton<GlobalDataManager>.Instance.enter_scene_info;
        if (source == ResourceSource.plug)
        {
            return GetResourcePath(source, string.Empty, string.Empty, file, location, false);
        }
        return GetResourcePath(source, info.enter_scene_name, info.enter_scene_mould_id, file, location, false);
    }
}
