/*
 * Fills the rank panel when it opens. The player's own score and position come from playerInfo,
 * with placeholder text when a key is missing. The rank list comes from a request whose answer
 * Respond turns into rows for rankController.
 */
using System.Collections.Generic;
using UnityEngine;
using IcecreamView;
using UnityEngine.UI;
using M.Http;
public class Balloon_RankPanelLogic : GameViewAbstractModule
{
    public Text scoreText;
    public Text rankText;
    public RankController rankController;

    public override void OnOpenView()
    {
        // playerInfo is not checked for null here, so it must already be set before this view
        // opens.
        scoreText.text = !BalloonGameManager.Instance.playerInfo.ContainsKey("score") ? "无记录" : BalloonGameManager.Instance.playerInfo["score"].ToString();
        rankText.text = !BalloonGameManager.Instance.playerInfo.ContainsKey("rownum") ? "未上榜" : BalloonGameManager.Instance.playerInfo["rownum"].ToString();
        // No error callback is passed, so a failed request leaves the list unchanged.
        BalloonHttpManager.GetRankList(Respond,null,0,10);
    }
      
    public void Respond(HttpRespondData respondData)
    {
        FJsonData tempData = FJsonData.CreateData(respondData, EncryType.DES);
        // A reply that does not decrypt or parse gives no data and shows nothing.
        if (tempData != null && tempData.flag== "1")
        {
            List<Dictionary<string, object>> ranklist = tempData.GetValueOfListAndDic("result");
            if (ranklist == null || ranklist.Count == 0)
                return;
            List<string[]> info = new List<string[]>();
            for (int i = 0; i < ranklist.Count; i++)
            {
                // The position comes from list order, so index 0 shows as "1".
                info.Add(new[] {string.Format("{0}",i+1), ranklist[i]["customer_id"].ToString(), ranklist[i]["score"].ToString()});
            }
            rankController.ShowRank(info);
            
        }
    }

}
