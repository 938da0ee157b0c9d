/*
 * Ends the current game: it records an exit operation, tells the plug state manager, and then
 * either exits the plug or returns to the previous lobby scene.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("游戏结束"), Category("框架逻辑")]
    public class MainLogic_GameOver : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonBehaviour<OpcodeManager>.Instance.RecordOperate(OperateType.ExitGame);
            SingletonBehaviour<PlugStateManager>.Instance.OnExitGame();

            // A return type of 0 exits the plug; any other value re-enters the last scene as a
            // lobby.
            if (Singleton<GlobalDataManager>.Instance.enter_scene_info.return_type == 0)
            {
                SingletonBehaviour<GlobalManager>.Instance.ExitPlug();
            }
            else
            {
                SingletonBehaviour<GloSceneManager>.Instance.EnterLastScene(SceneType.lobby);
            }
        }
    }
}
