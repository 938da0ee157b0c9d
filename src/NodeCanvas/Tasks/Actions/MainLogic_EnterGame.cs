/*
 * Enters the game scene for the current scene record. It records the operation, tells the plug
 * state manager, and loads the scene whose name joins the record's name and mould id. It closes
 * the load progress panel once that scene has loaded.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("进入游戏"), Category("框架逻辑")]
    public class MainLogic_EnterGame : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonBehaviour<OpcodeManager>.Instance.RecordOperate(Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name);
            SingletonBehaviour<PlugStateManager>.Instance.OnEnterGame();
            // Example: name park with mould id 02 loads the scene park_02_start.
            SingletonBehaviour<GloSceneManager>.Instance.LoadScene(
                Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_name + "_" +
                Singleton<GlobalDataManager>.Instance.enter_scene_info.enter_scene_mould_id  + "_start", LoadSceneOver);
        }

        void LoadSceneOver()
        {
            SingletonUI<LoadProgressPanel>.Instance.Close();
        }
    }
}
