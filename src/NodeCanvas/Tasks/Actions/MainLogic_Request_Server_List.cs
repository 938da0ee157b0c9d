/*
 * Fetches the server list for the configured channel and versions and applies it to GameConfig. A
 * reply with flag 1 sets the bundle download address and the bundle version, and it replaces the
 * server address when need_request_serverlist is set; it then sends EnterPlug. Any other flag
 * takes the same path as a network failure: a notice that offers retry or exit.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("获取服务器列表"), Category("框架逻辑")]
    public class MainLogic_Request_Server_List : ActionTask
    {
        [System.Serializable]
        public class json_server_list
        {
            public json_server_info result;
            public string msg;
            public int flag;
        }

        [System.Serializable]
        public class json_server_info
        {
            public string bundle_id;
            public string download_url;
            public string resultMsg; 
        }

        protected override void OnExecute()
        {
            SingletonUI<LoadingPanel2>.Instance.Open("获取服务器列表...");
            RequestServer();
        }

        void RequestServer()
        {
            // Example: channel_id 3, server_code_version 5 and sdk_code_version 2 give the query
            // channelID=3&serverID=5&version=2.
            string url = GameConfig.cServerListAddress + "/PlugServer/interface/getPath?channelID="
                + GameConfig.gPlug_Conf.channel_id.ToString()
                + "&serverID=" + GameConfig.gPlug_Conf.server_code_version.ToString()
                + "&version=" + GameConfig.gPlug_Conf.sdk_code_version.ToString();

            SingletonBehaviour<MessageManager>.Instance.SendMsg(url, RequestOK, RequestError);
        }

        void RequestOK(WWW www)
        {
            json_server_list json = JsonUtility.FromJson<json_server_list>(www.text);
            // Only a flag of 1 counts as success.
            if (json.flag == 1)
            {
                GameConfig.cDownAddress = json.result.download_url;
                // int.Parse turns a bundle_id of "12" into 12, and it throws if the string is not
                // an integer.
                GameConfig.gPlug_Conf.sdk_bundle_version = int.Parse(json.result.bundle_id);

                if (GameConfig.gPlug_Conf.need_request_serverlist)
                {
                    GameConfig.cServerAddress = json.result.resultMsg;
                }
                UnityEngine.Debug.LogError("bundle: " + GameConfig.gPlug_Conf.sdk_bundle_version +
                    "\tbundle下载地址: " + GameConfig.cDownAddress + "\t服务器地址: " + GameConfig.cServerAddress);
                SendEvent(LogicMsg.cEnterPlug);
            }
            else
            {
                // A non-success flag reuses the network error handler, so the user gets the same
                // retry-or-exit choice.
                RequestError(www);
            }
        }

        void RequestError(WWW www)
        {
            SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cServerError, RequestServer, SingletonBehaviour<GlobalManager>.Instance.ExitPlug);
        }
    }
}
