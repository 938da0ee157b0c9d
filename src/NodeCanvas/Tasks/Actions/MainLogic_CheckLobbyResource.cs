/*
 * Decides whether the lobby bundles for the current scene record must be downloaded before
 * loading. When bundle download is enabled, it fetches the remote lobby config.txt, compares its
 * keys with the cached copy, and stores the missing rows and the raw bytes in static fields. It
 * then sends DownLobbiesResource or LoadLobbyResource. When download is disabled, it goes straight
 * to loading, and a failed fetch offers retry or exit.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("检测大厅资源是否更新"), Category("框架逻辑")]
    public class MainLogic_CheckLobbyResource : ActionTask
    {
        #region 全局数据
        public static byte[] gLobbyResourceList_Config;
        /// <summary>
        /// Static, so every instance shares it; it is cleared at the start of each successful
        /// response.
        /// </summary>
        public static List<Data_Bundle> gDownLobbyResourceList = new List<Data_Bundle>();
        #endregion

        protected override void OnExecute()
        {
            SingletonUI<LoadingPanel2>.Instance.Open("检测大厅资源...");
            if (ResourcesHelper.IsDownloadBundle())
            {
                NetGetResourceConfig();
            }
            else
            {
                SendEvent(LogicMsg.cLoadLobbyResource);
            }
        }

        protected override void OnStop()
        {
            SingletonUI<LoadingPanel2>.Instance.Close();
        }

        #region 下载资源配置文件
        //通知检测成功或者下载资源
        void NetGetResourceConfig()
        {
            // The lobby path is still built from enter_scene_info's name and mould id, so that
            // record must already be set.
            string res_url = ResourcesHelper.GetResourcePath(
                ResourceSource.lobby, Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name,
                Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_mould_id, "config.txt",
                ResourceLocation.Net,false);

            SingletonBehaviour<MessageManager>.Instance.SendMsg(res_url, NetResourceConfig_OK, NetResourceConfig_Fail);
        }

        void NetResourceConfig_OK(WWW www)
        {
            gDownLobbyResourceList.Clear();
            Dictionary<string, Data_Bundle> net_resources = ReadTable.Read<Dictionary<string, Data_Bundle>>(www.text);
            //读取本地配置文件
            string local_res_url = ResourcesHelper.GetResourcePath(
                ResourceSource.lobby, Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name,
                Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_mould_id, "config.txt",
                ResourceLocation.Local_Bundle_Cache, false);

            string local_data = FileTable.ReadFile(local_res_url);
            Dictionary<string, Data_Bundle> local_resources = ReadTable.Read<Dictionary<string, Data_Bundle>>(local_data);

            // Example: remote keys a and b with an empty cached table queue both rows and send
            // DownLobbiesResource; if both are cached, LoadLobbyResource is sent instead.
            foreach (string key in net_resources.Keys)
            {
                if (!local_resources.ContainsKey(key))
                {
                    gDownLobbyResourceList.Add(net_resources[key]);
                }
            }

            // The byte array reference is taken before the Dispose call below.
            gLobbyResourceList_Config = www.bytes;

            if (gDownLobbyResourceList.Count > 0)
                SendEvent(LogicMsg.cDownLobbiesResource);
            else
                SendEvent(LogicMsg.cLoadLobbyResource);

            www.Dispose();
        }

        void NetResourceConfig_Fail(WWW www)
        {
            // Retry repeats the remote fetch from the start; the other choice exits the plug.
            SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cNetError, NetGetResourceConfig, SingletonBehaviour<GlobalManager>.Instance.ExitPlug);
        }
        #endregion
    }
}
