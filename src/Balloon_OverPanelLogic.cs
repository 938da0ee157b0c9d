/*
 * Shows the end-of-game score and the award for it. RefreshInfo clears the award text, requests
 * the award for the current score, and uploads the score only when it beats the stored record; a
 * successful upload then refetches the player's rank. OnOpenView runs scoreAnim to count the shown
 * score up, and RespondAward fills in the award text when the award request answers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IcecreamView;
using M.Http;
public class Balloon_OverPanelLogic : GameViewAbstractModule
{
    public Text scoreText;
    public Text awardText;
    public string NotAwardInfo;
    public Color AwardColor;
    Coroutine scoreAnimation;

    public void RefreshInfo()
    {
        awardText.text = string.Empty;
        awardText.color = Color.white;

        
        // getScore must return an integer string, since int.Parse throws on anything else.
        float score = int.Parse(BalloonGameManager.Instance.getScore());
        BalloonHttpManager.GetAward(RespondAward, BalloonGameManager.Instance.http_err, BalloonGameManager.Instance.getScore());
        // The null check must come first so the later checks never touch a null playerInfo. With a
        // stored score of 80 and a new score of 120 the score is uploaded; a stored 120 or 150
        // skips it.
        if (BalloonGameManager.Instance.playerInfo == null || !BalloonGameManager.Instance.playerInfo.ContainsKey("score") || int.Parse( BalloonGameManager.Instance.playerInfo["score"].ToString()) < score)
        {
            BalloonHttpManager.UpdatePlayerRank((HttpRespondData respondData) =>
            {
                // The rank is refetched only after the upload answers, so UpdatePlayerRespond gets
                // the new standing.
                BalloonHttpManager.GetPlayerRank(BalloonGameManager.Instance.UpdatePlayerRespond, BalloonGameManager.Instance.http_err);

            },
            BalloonGameManager.Instance.http_err ,
            (int)score);
        }
    }

    public override void OnOpenView()
    {
        // Reopening the view stops the animation that is still running before starting anew.
        if (scoreAnimation != null)
        {
            StopCoroutine(scoreAnimation);
        }
        scoreAnimation = StartCoroutine(scoreAnim());
    }

    public IEnumerator scoreAnim()
    {
        float score = int.Parse(BalloonGameManager.Instance.getScore());
        float shownScore = 0;
        // t runs from 1 down past 0 by frame time, so the count lasts about one second.
        float t = 1;
        while (t >= 0)
        {
            t -= Time.deltaTime;
            // Each frame closes 10% of the remaining gap: for a score of 100 the shown values go
            // 10, 19, 27.1 and so on.
            shownScore = Mathf.Lerp(shownScore, score, 0.1f);
            scoreText.text = string.Format("{0}", (int)shownScore);
            yield return 0;
        }
        // The exact score is written last because the easing alone never quite reaches it.
        scoreText.text = string.Format("{0}", score);
        yield return 0;
    }
    public void RespondAward(HttpRespondData respondData)
    {
        FJsonData tempData = FJsonData.CreateData(respondData, EncryType.DES);
        // Only a flag of "1" means a prize, read from the result dictionary's prize_description.
        if (tempData != null && tempData.flag == "1")
        {
            awardText.text = tempData.GetValueOfDictionary("result")["prize_description"].ToString();
            awardText.color = AwardColor;
        }
        else
        {
            awardText.text =NotAwardInfo;
            awardText.color = Color.white;
        }
    }
   
}
