/*
 * Loads the lobby bundles behind a progress panel and sends EnterLobby when loading completes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("载入大厅资源"), Category("框架逻辑")]
    public class MainLogic_LoadResource_Bundles_Lobby : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<LoadProgressPanel>.Instance.Open("正在加载大厅资源,加载不消耗流量的哦({0}%)",ResourceSource.lobby ,LoadBundlesOver);
        }

        void LoadBundlesOver()
        {
            // The panel stays open here and is closed by LoadSceneOver in the enter-lobby task.
            SendEvent(LogicMsg.cEnterLobby);
        }
    }
}
