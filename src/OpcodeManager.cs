/*
 * Records the timed operations of one run and keeps them in PlayerPrefs. OnInitOpcodes starts a
 * fresh record stamped with the start time. Each RecordOperate appends an entry timed in seconds
 * since that start and saves the whole record again. SendOperate sends the stored JSON together
 * with the customer ID, and ClearPlayerPrefRecord removes it.
 */
using UnityEngine;

public class OperateType
{
    public const string ExitGame = "ExitGame";
}

/// <summary>
/// The operation log of one run, kept in PlayerPrefs as jsondata_opcode, so that it is sent at the next start.
/// </summary>
public class OpcodeManager : SingletonBehaviour<OpcodeManager>
{
    private const string cRecordKey = "jsondata_opcode";
    private jsondata_opcode mRecord = new jsondata_opcode();
    private System.DateTime mStartTime = System.DateTime.Now;

    public void OnInitOpcodes()
    {
        mStartTime = System.DateTime.Now;
        mRecord = new jsondata_opcode();
        mRecord.time = mStartTime.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public void RecordOperate(string opcode)
    {
        jsondata_opcode_info info = new jsondata_opcode_info();
        info.opcode = opcode;
        // Example: an operation 90.7 seconds after the start gives optime 90, since the cast drops
        // the fraction.
        info.optime = (int)(System.DateTime.Now - mStartTime).TotalSeconds;
        mRecord.opcode_infos.Add(info);
        // Saving the whole record on every call keeps everything recorded so far even if the run
        // ends before anything else is written.
        PlayerPrefs.SetString(cRecordKey, JsonUtility.ToJson(mRecord));
        PlayerPrefs.Save();
    }

    public bool HasOpcodeRecord()
    {
        return PlayerPrefs.HasKey(cRecordKey);
    }

    public void SendOperate(System.Action<WWW> ok, System.Action<WWW> fail)
    {
        SingletonBehaviour<MessageManager>.Instance.SendMsg(GameConfig.cServerAddress + MessageManager.JoinQuery(MsgUrl.MSG_UserOperate,
            Singleton<GlobalDataManager>.Instance.global_user_info.customID, PlayerPrefs.GetString(cRecordKey)), ok, fail);
    }

    public void ClearPlayerPrefRecord()
    {
        PlayerPrefs.DeleteKey(cRecordKey);
        PlayerPrefs.Save();
    }
}
