/*
 * Routes the current scene record into the lobby or the game through the scene manager while a
 * loading panel is shown. When the task stops, it closes the version panel.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("进入插件"), Category("框架逻辑")]
    public class MainLogic_EnterPlug : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<LoadingPanel2>.Instance.Open("请求进入插件...");

            // A scene type of 0 goes to the lobby; any other value, such as 1, goes to the game.
            if (Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_type == 0)
            {
                SingletonBehaviour<GloSceneManager>.Instance.EnterScene(Singleton<GlobalDataManager>.Instance.enter_scene_info, SceneType.lobby);
            }
            else
            {
                SingletonBehaviour<GloSceneManager>.Instance.EnterScene(Singleton<GlobalDataManager>.Instance.enter_scene_info, SceneType.Game);
            }
        }

        protected override void OnStop()
        {
            SingletonBehaviour<VersionPanel>.Instance.Close();
        }
    }
}
