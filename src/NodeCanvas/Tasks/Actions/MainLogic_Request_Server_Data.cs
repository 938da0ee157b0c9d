/*
 * Logs in to the server and unpacks the reply into session state. The login request carries the
 * user's scene id, token and vip value. The reply's preData is RSA-decrypted to get a DES key,
 * which must be set before lastData is DES-decrypted into the scene record and customer id. On
 * success, it sends any stored operation records, initializes the state and opcode managers, and
 * sends EnterPlug. Any failure shows a server error notice whose only action exits.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("读取服务器数据"), Category("框架逻辑")]
    public class MainLogic_Request_Server_Data : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<LoadingPanel2>.Instance.Open("获取服务器数据...");
            RequestServer();
        }

        void RequestServer()
        {
            // This requires global_user_info to be set; MainLogic_Init holds InitOver until that
            // record exists.
            SingletonBehaviour<MessageManager>.Instance.HttpSend(MsgUrl.MSG_Login,
                Server_Respond_OK, Server_Respond_Fail, EncryType.SimpleRSA, 
                Singleton<GlobalDataManager>.Instance.global_user_info.enterSceneID,
                Singleton<GlobalDataManager>.Instance.global_user_info.token,
                Singleton<GlobalDataManager>.Instance.global_user_info.vip);
        }

        void Server_Respond_OK(HttpRespondData data)
        {
            jsondata_server_data server_data = JsonUtility.FromJson<jsondata_server_data>(data.respond);

            // Order matters: unzip_des_data installs the DES key that unzip_enterinfo_data needs
            // to decrypt lastData.
            if (!unzip_des_data(server_data))
                return ;

            if (!unzip_enterinfo_data(server_data))
                return ;

            SendLocalOpcodeRecord();
            SendEvent(LogicMsg.cEnterPlug);
        }

        void Server_Respond_Fail(HttpRespondData data)
        {
            // Unlike the server list request, this notice offers no retry, only exit.
            SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cServerError, SingletonBehaviour<GlobalManager>.Instance.ExitPlug);
        }

        #region 解包数据
        bool unzip_des_data(jsondata_server_data data)
        {
            jsondata_des des_data = JsonUtility.FromJson<jsondata_des>(
                SingletonBehaviour<EncryManager>.Instance.Decrypt(data.preData, EncryType.RSA));
            // A secId of 0 counts as failure. Any other value, such as 42, is stored as the string
            // "42" in userDesID.
            if (des_data.secId != 0)
            {
                Singleton<GlobalDataManager>.Instance.global_user_info.userDesID = des_data.secId.ToString();
                SingletonBehaviour<EncryManager>.Instance.SetDesKey(des_data.secKey);
                return true;
            }
            else
            {
                SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cServerError, SingletonBehaviour<GlobalManager>.Instance.ExitPlug);
                UnityEngine.Debug.LogError("解密码错误secId:"+des_data.secId.ToString());
                return false;
            }
        }

        bool unzip_enterinfo_data(jsondata_server_data data)
        {
            jsondata_plug_data enter_scene_data = JsonUtility.FromJson<jsondata_plug_data>(
                SingletonBehaviour<EncryManager>.Instance.Decrypt(data.lastData, EncryType.DES));

            // unzip_enterinfo returns false for a null record or result, so the customerId read
            // below never touches a null result.
            if (!unzip_enterinfo(enter_scene_data))
                return false;
            Singleton<GlobalDataManager>.Instance.global_user_info.customID = enter_scene_data.result.customerId;
            Debug.Log("<color=yellow>---------------- server customerId: </color>" + enter_scene_data.result.customerId);
            return true;
        }

        bool unzip_enterinfo(jsondata_plug_data data)
        {
            if (data == null)
            {
                UnityEngine.Debug.LogError("data is null");
            }
            else if (data.result == null)
            {
                UnityEngine.Debug.LogError("data.result is null");
            }
            else if (data.result.scene_info == null)
            {
                UnityEngine.Debug.LogError("data.result.scene_info is null");
            }
            else
            {
                UnityEngine.Debug.LogError(data.result.scene_info);
                // SetEnterSceneInfo stores a clone of this record and moves the previous one into
                // last_enter_scene_info.
                Singleton<GlobalDataManager>.Instance.SetEnterSceneInfo<enter_scene_info>(
                    JsonUtility.FromJson<enter_scene_info>(data.result.scene_info));
                return true;
            }
            // Every null case above reaches this notice, which only offers exit.
            SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cServerError, SingletonBehaviour<GlobalManager>.Instance.ExitPlug);
            return false;
        }

        void SendLocalOpcodeRecord()
        {
            if (SingletonBehaviour<OpcodeManager>.Instance.HasOpcodeRecord())
            {
                // No success callback is given, and the stored record is cleared as soon as the
                // send is issued rather than when it completes; a failed send only logs.
                SingletonBehaviour<OpcodeManager>.Instance.SendOperate(null, SendLocalOpcodeRecord_Fail);
                SingletonBehaviour<OpcodeManager>.Instance.ClearPlayerPrefRecord();
            }

            // These two calls run whether or not a record was pending.
            SingletonBehaviour<PlugStateManager>.Instance.OnInit();
            SingletonBehaviour<OpcodeManager>.Instance.OnInitOpcodes();
        }

        void SendLocalOpcodeRecord_Fail(WWW www)
        {
            UnityEngine.Debug.LogError("操作日志发送失败!");
        }
        #endregion
    }
}
