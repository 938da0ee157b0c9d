/*
 * Shared data records and string constants for the startup flow: bundle, resource and message
 * records, config names, user notices, server addresses and the plug configuration. GameConfig
 * holds static state that the whole process can change. LoadConf fills gPlug_Conf from the global
 * config text asset, and the server list request later overwrites the download and server
 * addresses. LogicMsg names are the event strings the NodeCanvas tasks send to move between
 * states. enter_scene_info is the scene record that GlobalDataManager copies through Clone.
 */
using UnityEngine;

#region resources
/// <summary>
/// One row of a resource table; the check tasks read tables of these as string-keyed dictionaries
/// and queue the rows that the cached table lacks.
/// </summary>
public class Data_Bundle
{
    public string bundle_md5;
    public string bundle_name;
    public string bundle_size;

    public string bundle_net_path;
    public string bundle_local_path;
    public string bundle_really_name;
    public int is_ardata;
}


public class Game_Res
{
    public string res_name;
    public string bundle_name;
    public string bundle_res_name;
}
#endregion

public class Data_Msg
{
    public int msg_id;
    public string msg_url;
}

public class ConfigList
{
    public const string ActivityConfig = "activitylist";
    public const string ItemConfig = "item";
    public const string TreasureConfig = "treasure";
}

public class Const_Notice
{
    public const string cNetError = "网络异常,请检查网络,重试!";
    public const string cServerError = "服务器正在维护,请稍后重试!";
    public const string cExitPlug = "是否退出程序?";
    public const string cDownError = "磁盘空间已满,请先清理磁盘!";
    public const string cEnterGameError = "活动不存在!";
    public const string cNotNet = "网络未开启,请先检查网络!";
    public const string cNetError2 = "网络异常,发送记录失败\n请检查网络,重试!";
}

public class GameConfig
{
    /// <summary>
    /// These addresses are static and mutable: the server list response replaces cDownAddress, and
    /// it replaces cServerAddress as well when need_request_serverlist is set.
    /// </summary>
    public static string cServerListAddress = "http://203.0.113.10:6957";
    public static string cDownAddress = "http://plugin-resources.example/exhibit/plugin/";
    public static string cServerAddress = "http://192.168.0.28:8080/PlugManage";
    /// <summary>
    /// Until LoadConf replaces the whole object, this holds the field initializer defaults, so
    /// channel_id reads 0.
    /// </summary>
    public static json_plug_conf gPlug_Conf = new json_plug_conf();

    public static void LoadConf()
    {
        // Loads the global Config resource named config as a TextAsset and parses its text into a
        // new json_plug_conf, discarding the previous object.
        gPlug_Conf = ReadKeyValue.Read<json_plug_conf>(
            SingletonBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(
                ResourceFrom.global, SourceType.Config, "config", true).text);
    }
}

[System.Serializable]
public class json_plug_conf
{
    public int downthread_count = 7;
    public int channel_id;
    public int server_code_version;
    public int sdk_code_version;
    public int sdk_bundle_version;

    public bool use_logiclog;
    public bool show_package_version;
    public bool is_native_package = true;
    /// <summary>
    /// When this is false, the server list response leaves cServerAddress at its configured value.
    /// </summary>
    public bool need_request_serverlist = true;
}

public class GameDefine
{
    public const string cCommonResourceBundle = "commonconf.txt";
    public const string cPlugResourceBundle = "plugconf.txt";
}

public class LogicMsg
{
    // act 框架启动时发送的初始化消息
    public const string cEnterInit = "EnterInit";
    // act 框架初始化完成时,初始化消息要发送的目标消息
    public const string cInitOver = "InitOver";
    public const string cVersionDif = "VersionDif";

    // act 客户端资源检测、准备完成后发送的逻辑消息
    public const string cEnterPlug = "EnterPlug";

    // act 发送给框架的进入游戏大厅的消息
    public const string cEnterLobby = "EnterLobby";

    // act 发送给框架的进入游戏的消息
    public const string cEnterGame = "EnterGame";

    // act 发送给框架的游戏结束(当前游戏/游戏大厅)消息
    public const string cGameOver = "GameOver";

    // fsm 下载插件资源
    public const string cDownPlugResource = "DownPlugResource";

    // fsm 下载大厅资源
    public const string cDownLobbiesResource = "DownLobbiesResource";

    // fsm 下载游戏资源
    public const string cDownGameResource = "DownGameResource";

    // fsm 载入插件资源
    public const string cLoadPlugResource = "LoadPlugResource";

    // fsm 载入大厅资源
    public const string cLoadLobbyResource = "LoadLobbyResource";

    // fsm 载入游戏资源
    public const string cLoadGameResource = "LoadGameResource";
}

[System.Serializable]
public class enter_scene_info : System.ICloneable
{
    public string enter_scene_name;
    public string enter_scene_mould_id;
    public int enter_scene_type;
    public int return_type;

    /// <summary>
    /// Makes a deep copy by a JSON round trip. Passing GetType() rebuilds the runtime subclass, so
    /// the as T casts in GlobalDataManager still work for derived types. Only fields that
    /// JsonUtility serializes survive the copy.
    /// </summary>
    public object Clone()
    {
        return JsonUtility.FromJson(JsonUtility.ToJson(this), GetType());
    }
}
