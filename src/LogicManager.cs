/*
 * Builds the framework's state machine from a flat table and ticks it every frame. Each state name
 * is turned by reflection into the NodeCanvas action that runs it. Events, sent by those actions
 * or by the lobby and game modules, move it along the listed transitions: from Init through the
 * version, server and resource checks into the plug, then to the lobby and game, and back to the
 * lobby after GameOver. Nothing runs until GoToState is called, and GlobalManager calls it with
 * Init.
 */
using NodeCanvas.Framework;

/// <summary>
/// Owns the framework's state machine: each state runs the MainLogic_ action of its name.
/// </summary>
public class LogicManager : SingletonBehaviour<LogicManager>
{
    // state, event, next state
    private static readonly string[] cTransitions =
    {
        "Init", LogicMsg.cInitOver, "ReadCurrentResource_Version",
        "ReadCurrentResource_Version", LogicMsg.cEnterPlug, "Request_Server_List",
        "Request_Server_List", LogicMsg.cEnterPlug, "Request_Server_Data",
        "Request_Server_Data", LogicMsg.cEnterPlug, "CheckPlugResource",
        "CheckPlugResource", LogicMsg.cDownPlugResource, "DownResource_Bundles_Plug",
        "CheckPlugResource", LogicMsg.cLoadPlugResource, "LoadResource_Bundles_Plug",
        "DownResource_Bundles_Plug", LogicMsg.cLoadPlugResource, "LoadResource_Bundles_Plug",
        "LoadResource_Bundles_Plug", LogicMsg.cEnterPlug, "EnterPlug",
        "EnterPlug", LogicMsg.cEnterLobby, "CheckLobbyResource",
        "EnterPlug", LogicMsg.cEnterGame, "CheckGameResource",
        "CheckLobbyResource", LogicMsg.cDownLobbiesResource, "DownResource_Bundles_Lobby",
        "CheckLobbyResource", LogicMsg.cLoadLobbyResource, "LoadResource_Bundles_Lobby",
        "DownResource_Bundles_Lobby", LogicMsg.cLoadLobbyResource, "LoadResource_Bundles_Lobby",
        "LoadResource_Bundles_Lobby", LogicMsg.cEnterLobby, "EnterLobby",
        "CheckGameResource", LogicMsg.cDownGameResource, "DownResource_Bundles_Game",
        "CheckGameResource", LogicMsg.cLoadGameResource, "LoadResource_Bundles_Game",
        "DownResource_Bundles_Game", LogicMsg.cLoadGameResource, "LoadResource_Bundles_Game",
        "LoadResource_Bundles_Game", LogicMsg.cEnterGame, "EnterGame",
        "EnterLobby", LogicMsg.cEnterGame, "CheckGameResource",
        "EnterLobby", LogicMsg.cGameOver, "GameOver",
        "EnterGame", LogicMsg.cGameOver, "GameOver",
        "GameOver", LogicMsg.cEnterLobby, "CheckLobbyResource",
    };

    public FSM fsm;

    protected override void DoInit()
    {
        // The action for a state comes from its name; a state with no matching MainLogic_ class
        // gives a null type, and creating it throws.
        fsm = new FSM((string name) => (ActionTask)System.Activator.CreateInstance(
            System.Type.GetType("NodeCanvas.Tasks.Actions.MainLogic_" + name)));
        // The loop steps by three because each transition takes three entries in a row, so the
        // table's length must stay a multiple of three.
        for (int i = 0; i < cTransitions.Length; i += 3)
        {
            fsm.AddTransition(cTransitions[i], cTransitions[i + 1], cTransitions[i + 2]);
        }
    }

    /// <summary>
    /// Called from SingletonBehaviour's Update, so the running state advances once per frame.
    /// </summary>
    protected override void DoUpdate(float delta)
    {
        fsm.Update();
    }

    public void GoToState(string name)
    {
        fsm.GoToState(name);
    }

    /// <summary>
    /// The lobby or game module's messages to the framework (LogicMsg's "act" ones: EnterGame, GameOver).
    /// </summary>
    public void SendEvent(string name)
    {
        fsm.SendEvent(name);
    }
}
