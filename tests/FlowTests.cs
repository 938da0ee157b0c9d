/*
 * Follows the framework from GlobalManager's start through the state machine against GameServer:
 * server list, login, scene entry and exit, notices on failure, the operation log, and
 * GlobalDataManager's scene info. GameServer's scene table picks the branch by enterSceneID: a
 * game that exits the plug, a lobby, or a game that returns to the lobby. Each test runs frames
 * through the harness and then reads the state name, the console output and the singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The start and the framework's flow, through GlobalManager, the state machine and the server stand-in.</summary>
public class FlowTests
{
    static NoticePanel Notice => SingletonUI<NoticePanel>.Instance;

    [Fact]
    public void The_start_enters_the_game_scene_and_game_over_exits_the_plug()
    {
        using Harness h = new Harness();
        h.Start();
        h.RunUntil(() => h.Output.Contains("[Scene] load balloon_A1_start"), "the game scene");

        Assert.StartsWith("[FSM] enter Init", h.Output);
        Assert.Equal("EnterGame", h.State);
        Assert.True(SingletonBehaviour<PlugStateManager>.Instance.IsInGame());
        user_info user = Singleton<GlobalDataManager>.Instance.global_user_info;
        // The token is expected to be 1816121 followed by four digits. customID is "C" plus the
        // token, as Login builds customerId. userDesID is 1 because secId is the key count plus
        // one, and this is the server's first key.
        Assert.Matches("^1816121[0-9]{4}$", user.token);
        Assert.Equal("C" + user.token, user.customID);
        Assert.Equal("1", user.userDesID);

        // The scene entered here has return_type 0, so game over is expected to quit the
        // application instead of returning to a lobby.
        SingletonBehaviour<LogicManager>.Instance.SendEvent(LogicMsg.cGameOver);
        h.RunUntil(() => Application.isQuit, "the exit");
        Assert.False(SingletonBehaviour<PlugStateManager>.Instance.IsInGame());
    }

    [Fact]
    public void A_lobby_scene_enters_the_lobby_and_a_game_from_it_returns_there()
    {
        using Harness h = new Harness();
        h.Start();
        // This is set after Start but before the login request goes out, so the login sends 1020
        // and the server answers with its lobby scene.
        Singleton<GlobalDataManager>.Instance.global_user_info.enterSceneID = "1020";
        h.RunUntil(() => h.Output.Contains("[Scene] load hall_L1_start"), "the lobby scene");
        Assert.Equal("EnterLobby", h.State);

        enter_scene_info game = new enter_scene_info { enter_scene_name = "balloon", enter_scene_mould_id = "A1", enter_scene_type = 1, return_type = 1 };
        SingletonBehaviour<GloSceneManager>.Instance.EnterScene(game, SceneType.Game);
        h.RunUntil(() => h.State == "EnterGame", "the game");
        // A non-empty resource table is put in place here. Going back to the lobby is expected to
        // empty this same dictionary in place, which the later Assert.Empty checks.
        Dictionary<string, Game_Res> game_res = new Dictionary<string, Game_Res> { ["x"] = new Game_Res() };
        SingletonBehaviour<ResourceManager>.Instance.mGameRes = game_res;

        SingletonBehaviour<LogicManager>.Instance.SendEvent(LogicMsg.cGameOver);
        h.RunUntil(() => h.State == "EnterLobby", "the way back to the lobby");
        Assert.Equal("hall", Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name);
        Assert.Empty(game_res);
        Assert.False(Application.isQuit);
    }

    [Fact]
    public void A_refused_server_list_opens_the_notice_whose_retry_asks_again_and_whose_other_button_exits()
    {
        using Harness h = new Harness();
        // With no channel known, getPath answers flag 0, which the client is expected to show as
        // the server error notice.
        h.server.channels.Clear();
        h.Start();
        h.RunUntil(() => Notice.gameObject.activeSelf, "the notice");
        Assert.Equal(Const_Notice.cServerError, Notice.text.text);

        // OK hides the notice and asks again. The server still refuses, so the notice opens a
        // second time.
        Notice.okButton.onClick.Invoke();
        Assert.False(Notice.gameObject.activeSelf);
        h.RunUntil(() => Notice.gameObject.activeSelf, "the retry's answer");

        // Cancel quits while the state machine stays on the server list request.
        Notice.cancelButton.onClick.Invoke();
        Assert.True(Application.isQuit);
        Assert.Equal("Request_Server_List", h.State);
    }

    [Fact]
    public void A_login_that_the_server_does_not_know_opens_the_server_error_notice()
    {
        using Harness h = new Harness();
        h.Start();
        // An empty token makes Login answer secId 0 and no scene data, so no DES key is handed out
        // and userDesID stays null.
        Singleton<GlobalDataManager>.Instance.global_user_info.token = string.Empty;
        h.RunUntil(() => Notice.gameObject.activeSelf, "the notice");

        Assert.Equal(Const_Notice.cServerError, Notice.text.text);
        Assert.Equal("Request_Server_Data", h.State);
        Assert.Null(Singleton<GlobalDataManager>.Instance.global_user_info.userDesID);
    }

    [Fact]
    public void The_operation_log_of_one_run_is_sent_at_the_next_start_and_cleared()
    {
        using Harness h = new Harness();
        h.Start();
        h.RunUntil(() => h.State == "EnterGame", "the first run's game");
        Assert.Empty(h.server.operations);

        // The next run stops at the plug's resource check (nothing to download here), so it records nothing itself.
        ResourceManager.gResourceLocation = ResourceLocation.Dynamic_Resource;
        h.Restart();
        // The first run's log is expected to arrive as one operation holding a single opcode entry
        // for balloon, with its PlayerPrefs key removed once sent.
        h.RunUntil(() => Notice.gameObject.activeSelf && h.server.operations.Count == 1, "the log sent");
        jsondata_opcode sent = JsonUtility.FromJson<jsondata_opcode>(h.server.operations[0]);
        Assert.Equal("balloon", Assert.Single(sent.opcode_infos).opcode);
        Assert.False(PlayerPrefs.HasKey("jsondata_opcode"));
    }

    [Fact]
    public void Scene_info_keeps_the_last_one_and_hands_out_copies()
    {
        // The test builds its own GlobalDataManager instead of using the singleton, so it needs no
        // harness.
        GlobalDataManager data = new GlobalDataManager();
        enter_scene_info lobby = new enter_scene_info { enter_scene_name = "hall", return_type = 1 };
        enter_scene_info game = new enter_scene_info { enter_scene_name = "balloon" };
        data.SetEnterSceneInfo(lobby);
        data.SetEnterSceneInfo(game);
        data.SetSelectSceneInfo(lobby);
        // Both originals are changed after being stored, yet the reads below still see the old
        // values. last_enter_scene_info holds the scene entered before the current one.
        game.enter_scene_name = "changed";
        lobby.return_type = 0;

        Assert.Equal("hall", data.last_enter_scene_info.enter_scene_name);
        Assert.Equal("balloon", data.GetCurrentEnterSceneInfo<enter_scene_info>().enter_scene_name);
        Assert.Equal(1, data.GetSelectSceneInfo<enter_scene_info>().return_type);
    }
}
