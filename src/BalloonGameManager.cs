using System.Collections.Generic;
using M.Http;

/// <summary>
/// The Balloon game's state: the round's score, and the player's record from the server (fetched when it starts).
/// </summary>
public class BalloonGameManager : SingletonBehaviour<BalloonGameManager>
{
    public int score;
    public Dictionary<string, object> playerInfo;

    protected override void DoInit()
    {
        BalloonHttpManager.GetPlayerRank(UpdatePlayerRespond, http_err);
    }

    public string getScore()
    {
        return score.ToString();
    }

    public void GameStart()
    {
        score = 0;
    }

    public void UpdatePlayerRespond(HttpRespondData respondData)
    {
        FJsonData data = FJsonData.CreateData(respondData, EncryType.DES);
        if (data != null && data.flag == "1")
        {
            playerInfo = data.GetValueOfDictionary("result");
        }
    }

    public void http_err(HttpRespondData respondData)
    {
        SingletonUI<NoticePanel>.Instance.Open(Const_Notice.cNetError2, null);
    }
}
