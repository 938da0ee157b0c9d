/*
 * Enters the lobby scene for the current scene record. It records the operation, releases the game
 * bundles, and loads the scene named from the name and mould id. The load progress panel is closed
 * when the scene finishes loading.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("进入游戏大厅"), Category("框架逻辑")]
    public class MainLogic_EnterLobby : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonBehaviour<OpcodeManager>.Instance.RecordOperate(Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name);
            // The game bundles are released before the lobby scene load starts.
            SingletonBehaviour<ResourceManager>.Instance.ReleaseResourceBundle(ResourceSource.game);
            SingletonBehaviour<GloSceneManager>.Instance.LoadScene(
                Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name + "_" +
                Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_mould_id + "_start",LoadSceneOver);
            
        }

        void LoadSceneOver()
        {
            SingletonUI<LoadProgressPanel>.Instance.Close();
        }
    }
}
