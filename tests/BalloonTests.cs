/*
 * Drives the Balloon screens against GameServer after a full login, and checks QR codes by
 * decoding the textures they produce. LoggedIn runs the harness until the state machine reaches
 * EnterGame and the player's record has arrived. Each test then has a DES key and a customer id
 * that the server knows. View builds a bare GameObject holding a GameViewConnector and the module
 * under test, and the test wires the module by hand with new Text and Button components before
 * OpenView. Scores go to the server through the client's HTTP calls and are read back from
 * server.best, which GameServer writes in its updatePlayerRank case.
 */
using IcecreamView;
using M.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;

/// <summary>The Balloon screens, for a player logged in through the plug's own flow.</summary>
public class BalloonTests
{
    /// <summary>
    /// The player's record is awaited on its own after EnterGame, because the tests read
    /// BalloonGameManager.playerInfo at once, and the harness only advances frames while RunUntil
    /// waits.
    /// </summary>
    static Harness LoggedIn()
    {
        Harness h = new Harness();
        h.Start();
        h.RunUntil(() => h.State == "EnterGame", "the login");
        h.RunUntil(() => BalloonGameManager.Instance.playerInfo != null, "the player's record");
        return h;
    }

    /// <summary>
    /// The GameObject carries nothing else, so each test sets every field the module uses before it
    /// opens the view through the returned connector.
    /// </summary>
    static T View<T>(out GameViewConnector connector) where T : GameViewAbstractModule
    {
        GameObject view = new GameObject(typeof(T).Name);
        connector = view.AddComponent<GameViewConnector>();
        return view.AddComponent<T>();
    }

    static Text NewText() => new GameObject("text").AddComponent<Text>();

    /// <summary>
    /// GameServer's Login builds this id as "C" plus the token, and server.best keys each player's
    /// score by it.
    /// </summary>
    static string Customer => Singleton<GlobalDataManager>.Instance.global_user_info.customID;

    [Fact]
    public void The_start_button_closes_its_view_and_starts_a_round()
    {
        using Harness h = LoggedIn();
        Balloon_StartGameViewModule start = View<Balloon_StartGameViewModule>(out GameViewConnector connector);
        Button button = new GameObject("start").AddComponent<Button>();
        // The null second slot checks that an unset entry in the button array does not stop the
        // view from opening or the click from working.
        start.startBtn = new[] { button, null };
        start.isCloseThis = true;
        connector.OpenView();
        // A non-zero score set before the click shows that starting a round resets it, so getScore
        // reads "0" afterwards.
        BalloonGameManager.Instance.score = 42;

        button.onClick.Invoke();
        Assert.False(start.gameObject.activeSelf);
        Assert.Equal("0", BalloonGameManager.Instance.getScore());
    }

    [Fact]
    public void The_result_counts_up_shows_the_award_and_submits_only_a_new_best()
    {
        using Harness h = LoggedIn();
        BalloonGameManager game = BalloonGameManager.Instance;
        // A new player has no entry in server.best, so getPlayerRank answers an empty result
        // object, and playerInfo is expected to be an empty dictionary rather than null.
        Assert.Empty(game.playerInfo);
        Balloon_OverPanelLogic over = View<Balloon_OverPanelLogic>(out GameViewConnector connector);
        over.scoreText = NewText();
        over.awardText = NewText();
        over.NotAwardInfo = "没有奖品";
        over.AwardColor = new Color(1, 0.5f, 0);

        // 150 is at least the server's awardScore of 100, so getAward answers flag 1 with a prize
        // description ending in 150. It is also a new best over the empty record, so a submission
        // is expected.
        game.score = 150;
        connector.OpenView();
        over.RefreshInfo();
        // Before any frame runs, the count-up is expected to show 15, a tenth of 150. It reaches
        // 150 only as frames advance.
        Assert.Equal("15", over.scoreText.text);
        h.RunUntil(() => over.scoreText.text == "150", "the count-up");
        // The award and the best-score update are separate server paths, so both results are
        // awaited together in whichever order they land.
        h.RunUntil(() => over.awardText.text != string.Empty && game.playerInfo.ContainsKey("score"), "the award and the new best");
        Assert.Equal("气球奖品:得分150", over.awardText.text);
        Assert.Equal(over.AwardColor, over.awardText.color);
        Assert.Equal("150", game.playerInfo["score"].ToString());
        // Only the updatePlayerRank case writes server.best, so 150 under this customer proves the
        // new best was submitted.
        Assert.Equal(150, h.server.best[Customer]);

        // 50 is below both the award threshold of 100 and the stored best of 150. The award text
        // should fall back to NotAwardInfo, and nothing should be submitted.
        game.score = 50;
        over.RefreshInfo();
        h.RunUntil(() => over.awardText.text == "没有奖品", "no award");
        // updatePlayerRank stores whatever score it is sent, so if 50 had been submitted, the
        // fresh record read here would show 50 instead of 150.
        game.playerInfo = null;
        BalloonHttpManager.GetPlayerRank(game.UpdatePlayerRespond, game.http_err);
        h.RunUntil(() => game.playerInfo != null, "the record again");
        Assert.Equal("150", game.playerInfo["score"].ToString());
        Assert.Equal(150, h.server.best[Customer]);
    }

    [Fact]
    public void The_rank_shows_the_players_place_or_none_and_the_first_ten()
    {
        using Harness h = LoggedIn();
        BalloonGameManager game = BalloonGameManager.Instance;
        Balloon_RankPanelLogic rank = View<Balloon_RankPanelLogic>(out GameViewConnector connector);
        rank.scoreText = NewText();
        rank.rankText = NewText();
        rank.rankController = new GameObject("list").AddComponent<RankController>();
        connector.OpenView();
        // With no record for this player, both texts show the panel's fixed strings for no score
        // and no place.
        Assert.Equal("无记录", rank.scoreText.text);
        Assert.Equal("未上榜", rank.rankText.text);

        // This is the same lock that Handle takes around Answer, so these writes cannot interleave
        // with a request being answered on the listener thread.
        lock (h.server)
        {
            // P1 to P11 score 10 to 110, and this player scores 105. Only P11 is higher, so
            // getPlayerRank's rownum is 1 + 1 = 2.
            for (int i = 1; i <= 11; i++) h.server.best["P" + i] = i * 10;
            h.server.best[Customer] = 105;
        }
        game.playerInfo = null;
        BalloonHttpManager.GetPlayerRank(game.UpdatePlayerRespond, game.http_err);
        h.RunUntil(() => game.playerInfo != null, "the player's record");
        // The view is opened a second time so that the panel shows the refreshed playerInfo, since
        // the first opening showed the empty record.
        connector.OpenView();
        Assert.Equal("105", rank.scoreText.text);
        Assert.Equal("2", rank.rankText.text);
        h.RunUntil(() => rank.rankController.rows.Count > 0, "the rank list");
        // Ten rows are expected out of twelve scores. Sorted highest first, P11 at 110 leads, this
        // player at 105 is second, and P3 at 30 is tenth, which leaves out P2 and P1.
        Assert.Equal(10, rank.rankController.rows.Count);
        Assert.Equal("1  P11  110", rank.rankController.rows[0].text);
        Assert.Equal("2  " + Customer + "  105", rank.rankController.rows[1].text);
        Assert.Equal("10  P3  30", rank.rankController.rows[9].text);
    }

    [Fact]
    public void QR_codes_decode_back_to_their_text_and_an_empty_text_is_not_encoded()
    {
        using Harness h = new Harness();
        Balloon_QRCodeLogic logic = new GameObject("qr").AddComponent<Balloon_QRCodeLogic>();
        logic.QRCodeimage = logic.gameObject.AddComponent<RawImage>();
        logic.ShowQRcode("http://127.0.0.1/prize?id=7");
        // ShowQRcode fills the image only as frames run, so the texture is awaited before it is
        // decoded.
        h.RunUntil(() => logic.QRCodeimage.texture != null, "the QR image");
        Assert.Equal("http://127.0.0.1/prize?id=7", Decode((Texture2D)logic.QRCodeimage.texture));

        Barcode barcode = new GameObject("barcode").AddComponent<Barcode>();
        barcode.scanImgae = barcode.gameObject.AddComponent<Image>();
        barcode.UpdateQrCode("BALLOON-42");
        Assert.Equal("BALLOON-42", Decode(barcode.scanImgae.sprite.texture));

        // An empty text is expected to leave the 256 by 256 texture fully transparent instead of
        // encoding a code.
        barcode.UpdateQrCode(string.Empty);
        Assert.All(barcode.encoded.GetPixels(0, 0, 256, 256), pixel => Assert.Equal(0f, pixel.a));
    }

    // A texture's row 0 is its bottom row; the reader wants the top row first.
    static string Decode(Texture2D texture)
    {
        int width = texture.width, height = texture.height;
        Color[] pixels = texture.GetPixels(0, 0, width, height);
        byte[] rgb = new byte[width * height * 3];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                // Output row y takes texture row height-1-y, so with a height of 256, output row 0
                // reads texture row 255. Only red is read, and it is copied into all three bytes
                // to give a grey RGB24 image.
                byte grey = (byte)(pixels[(height - 1 - y) * width + x].r * 255);
                rgb[(y * width + x) * 3] = rgb[(y * width + x) * 3 + 1] = rgb[(y * width + x) * 3 + 2] = grey;
            }
        // The reader gives null when it finds no code, and the ?. turns that into a null text,
        // which then fails the test's equality check.
        Result result = new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(rgb, width, height, RGBLuminanceSource.BitmapFormat.RGB24));
        return result?.Text;
    }
}
