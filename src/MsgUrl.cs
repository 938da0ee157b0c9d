/*
 * Holds server request paths and the serializable shapes that JSON replies and records map onto.
 * Most shapes are flat. jsondata_plug_data nests a jsondata_enter_plug_data as its result.
 * jsondata_activity_data can overwrite its own fields from another instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgUrl
{
    /// <summary>
    /// Query field names after "?" are separated by semicolons.
    /// </summary>
    public const string MSG_Login = "/activityConfiguration/activityToConfigure?enterSceneID;token;vip";
    public const string MSG_UserOperate = "/plugout/saveUserOperate?customerId;opCode";
    public const string MSG_BalloonAward = "/balloon/getAward?customerId;score";
    public const string MSG_BalloonUpdateRank = "/balloon/updatePlayerRank?customerId;score";
    public const string MSG_BalloonPlayerRank = "/balloon/getPlayerRank?customerId";
    public const string MSG_BalloonRankList = "/balloon/getRankList?customerId;start;count";
}

/// <summary>
/// Field names match the JSON keys, so renaming one breaks parsing.
/// </summary>
[System.Serializable]
public class jsondata_entergame
{ 
    public int flag;
    public string msg;
}

[System.Serializable]
public class jsondata_opcode
{
    public string time;
    /// <summary>
    /// The list starts empty rather than null, so a freshly created record can take entries at
    /// once.
    /// </summary>
    public List<jsondata_opcode_info> opcode_infos = new List<jsondata_opcode_info>();
}

[System.Serializable]
public class jsondata_opcode_info
{
    public string opcode;
    public int optime;
}

[System.Serializable]
public class jsondata_server_data
{
    public string preData;
    public string lastData;
}

[System.Serializable]
public class jsondata_des
{ 
    public int secId;
    public string secKey;
}

[System.Serializable]
public class jsondata_plug_data
{ 
    public string content;
    public int flag;
    public string msg;
    /// <summary>
    /// This nested object's keys are those of jsondata_enter_plug_data. Its flag and msg sit beside
    /// it at the top level.
    /// </summary>
    public jsondata_enter_plug_data result;
}

[System.Serializable]
public class jsondata_enter_plug_data
{
    public string scene_info;
    public int channel_id;
    public int server_version;
    public string customerId;
}

[System.Serializable]
public class jsondata_activity_data
{
    public int activityId;
    public int gameId;
    public int operatingPositionNo;
    public string gameName;
    public string gameSourceName;
    public string mouldName;
    /// <summary>
    /// activityData is kept as one string, so any structure inside it has to be parsed separately.
    /// </summary>
    public string activityData;

    /// <summary>
    /// Copies every field by value from data; a null data throws.
    /// </summary>
    public void Clone(jsondata_activity_data data)
    {
        // Strings are copied as references, so both records then point at the same string objects.
        activityId = data.activityId;
        gameId = data.gameId;
        operatingPositionNo = data.operatingPositionNo;
        gameName = data.gameName;
        gameSourceName = data.gameSourceName;
        mouldName = data.mouldName;
        activityData = data.activityData;
    }
}
