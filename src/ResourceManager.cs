/*
 * Loads asset bundles with a reference count per bundle, and finds named assets for the plug,
 * lobby and game sources. LoadResourceBundle starts an async load, and CallBack_LoadBundleOver
 * records the finished bundle in mTotalBundles under its md5. LoadGameRes installs each source's
 * map from names to bundles. GetResource picks the source from the scene info. It then loads from
 * Resources (in editor mode or for package assets), or looks the name up in the map and takes the
 * asset from a bundle that is already loaded, and it clones prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public enum ResourceLocation
{ 
    Editor_Resource,
    Dynamic_Resource,
    Net,
    Local_Bundle_Cache,
}

/// <summary>
/// Tracks one loaded bundle and how many loads refer to it. The count starts at 1 for the load that
/// created it, and Add and Reduce move it by one with no bounds check.
/// </summary>
public class BundleCount
{
    public Data_Bundle bundle_data;
    public int count;
    public AssetBundle bundle;

    public BundleCount(Data_Bundle data, AssetBundle bundle)
    {
        this.count = 1;
        this.bundle_data = data;
        this.bundle = bundle;
    }

    public void Add()
    { 
        count++;
    }

    public void Reduce()
    { 
        count--;
    }
}

public class ResourceManager : SingletonBehaviour<ResourceManager>
{
   // 当前资源定位方式
    public static ResourceLocation gResourceLocation = ResourceLocation.Editor_Resource;

    // 插件资源队列
    public Dictionary<string, Game_Res> mPlugRes;
    // 大厅资源队列
    public Dictionary<string, Game_Res> mLobbyRes;
    // 游戏资源队列
    public Dictionary<string, Game_Res> mGameRes;
    // 总的资源队列
    public Dictionary<string, BundleCount> mTotalBundles = new Dictionary<string, BundleCount>();

    protected override void DoInit()
    {
        mTotalBundles.Clear();
    }

    public void LoadResourceBundle(ResourceSource source_from, Data_Bundle data, System.Action<BundleRequest> call_back)
    {
        // AR data bundles are skipped, and call_back is never invoked for them, so a caller must
        // not wait on it.
        if(data.is_ardata == 1)
        {
            return;
        }

        if (mTotalBundles.ContainsKey(data.bundle_md5))
        {
            mTotalBundles[data.bundle_md5].Add();

            // The bundle is already loaded, so only its count rises, and the null request tells
            // the caller there is nothing to wait on.
            call_back(null);
        }
        else
        {
            string file_path = ResourcesHelper.GetResourcePath_Base(gResourceLocation) + data.bundle_local_path;
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(file_path);
            // The bundle enters mTotalBundles only when CallBack_LoadBundleOver runs; it is given
            // to the request as its completion handler.
            call_back(new BundleRequest(data, request, CallBack_LoadBundleOver));
        }
    }

    private void CallBack_LoadBundleOver(Data_Bundle data, AssetBundle bundle)
    {
        // A parallel load of the same bundle that finished first keeps its entry; this one only adds to its count.
        if (mTotalBundles.ContainsKey(data.bundle_md5))
        {
            mTotalBundles[data.bundle_md5].Add();
            return;
        }
        mTotalBundles.Add(data.bundle_md5, new BundleCount(data, bundle));
    }

    public void LoadGameRes(ResourceSource source_from, Dictionary<string, Game_Res> res)
    {
        // The source's previous map is emptied before the new one replaces it; any other source
        // value stores nothing.
        Dictionary<string, Game_Res> res_list = GetResBundleList(source_from);
        if (res_list != null)
        {
            res_list.Clear();
        }

        if (source_from == ResourceSource.plug)
        {
            mPlugRes = res;
        }
        else if (source_from == ResourceSource.lobby)
        {
            mLobbyRes = res;
        }
        else if (source_from == ResourceSource.game)
        {
            mGameRes = res;
        }
    }

    public void ReleaseResourceBundle(ResourceSource source_from)
    {
        // Only the name map is emptied. Loaded bundles and their counts in mTotalBundles stay as
        // they are.
        Dictionary<string, Game_Res> res_list = GetResBundleList(source_from);
        if (res_list != null)
        {
            res_list.Clear();
        }
    }

    private Dictionary<string, Game_Res> GetResBundleList(ResourceSource source_from)
    {
        if (source_from == ResourceSource.plug)
        {
            return mPlugRes;
        }
        else if (source_from == ResourceSource.lobby)
        {
            return mLobbyRes;
        }
        else if (source_from == ResourceSource.game)
        {
            return mGameRes;
        }

        return null;
    }

    /// <summary>
    /// 获取资源
    /// </summary>
    public T GetResource<T>(ResourceFrom source_from, string source_type, string source_name, bool package_resource = false) where T : UnityEngine.Object
    {
        // ResourceFrom.module resolves to lobby when enter_scene_type is 0 and to game otherwise.
        // Every other ResourceFrom value uses plug.
        ResourceSource resource_from = ResourceSource.plug;
        if (source_from == ResourceFrom.module)
        {
            if (Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_type == 0)
            {
                resource_from = ResourceSource.lobby;
            }
            else
            {
                resource_from = ResourceSource.game;
            }
        }

        // A component is asked of its prefab; any other type is loaded as itself, so a sub-asset such as a sprite is found.
        UnityEngine.Object resource = typeof(Component).IsAssignableFrom(typeof(T))
            ? GetAsset<GameObject>(resource_from, source_type, source_name, package_resource)
            : GetAsset<T>(resource_from, source_type, source_name, package_resource);
        if (resource == null)
        {
            Debug.LogError(source_name + " is null");
            return null;
        }

        if (typeof(T) == typeof(GameObject))
        {
            // A GameObject request gets a clone of the prefab named source_name instead of the
            // clone suffix, which matters because UIManager keys its UIs by name.
            T tmp = GameObject.Instantiate(resource) as T;
            tmp.name = source_name;
            return tmp;
        }
        else
        {
            if (resource is GameObject)
            {
                // For a component type, the prefab is cloned and the component is taken from the
                // clone. A prefab without that component yields null, and the clone stays in the
                // scene.
                GameObject gameobject = GameObject.Instantiate(resource) as GameObject;
                gameobject.name = source_name;
                return gameobject.GetComponent(typeof(T)) as T;
            }
            else
            {
                // Plain assets such as an AudioClip come back as the loaded object itself, not as
                // a clone.
                return resource as T;
            }
        }
    }

    private T GetAsset<T>(ResourceSource source_from, string source_type, string source_name, bool package_resource) where T : UnityEngine.Object
    {
        // Editor_Resource sends every lookup to Resources.Load. Any other location uses the bundle
        // maps.
        if (gResourceLocation == ResourceLocation.Editor_Resource)
        {
            return GetAssetFromResource<T>(source_from, source_type, source_name, package_resource);
        }
        else
        {
            return GetAssetFromBundle<T>(source_from, source_type, source_name, package_resource);
        }
    }

    private T GetAssetFromResource<T>(ResourceSource source_from, string source_type, string source_name, bool package_resource) where T : UnityEngine.Object
    {
        string file_path = string.Empty;
        if (source_from == ResourceSource.plug)
        {
            // Package assets sit at the Resources root, and plug assets sit under ar_plug_res/.
            file_path = package_resource ? string.Empty : "ar_plug_res/";
        }
        else
        {
            // Lobby and game assets sit under the lowercased scene name and mould id, so "Hall"
            // and "M1" give "hall_m1/". The whole concatenation is the else branch, because +
            // binds tighter than ?:.
            file_path = package_resource ? string.Empty : (Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name.ToLower())
                + "_" + Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_mould_id.ToLower() + "/";
        }

        // For example, plug with SourceType.Sound and "click" loads "ar_plug_res/audio/click".
        return Resources.Load(file_path + source_type + source_name, typeof(T)) as T;
    }

    private T GetAssetFromBundle<T>(ResourceSource source_from, string source_type, string source_name, bool package_resource) where T : UnityEngine.Object
    {
        if (package_resource)
        {
            // Package assets always come from Resources, even in bundle mode.
            return GetAssetFromResource<T>(source_from, source_type, source_name, package_resource);
        }

        Dictionary<string, Game_Res> res_list = GetResBundleList(source_from);

        // The key flattens the path, so "prefab/ui/" + "Login" becomes "prefab_ui_login".
        string key = (source_type + source_name).Replace("/", "_").ToLower();
        // The source's map must already have been set through LoadGameRes. A name that isn't in it
        // is logged, and null is returned.
        if (!res_list.ContainsKey(key))
        {
            Debug.LogError(source_type + source_name);
            return null;
        }

        Game_Res game_res = res_list[key];
        // Loaded bundles are keyed by bundle_md5, so the entry's bundle is found by its name; it must
        // have been loaded already, or this throws.
        BundleCount bundle_count = new List<BundleCount>(mTotalBundles.Values).Find((x) => { return x.bundle_data.bundle_name == game_res.bundle_name; });
        return bundle_count.bundle.LoadAsset<T>(game_res.bundle_res_name);
    }
}
