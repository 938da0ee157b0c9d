/*
 * Loads the game bundles behind a progress panel and sends EnterGame when loading completes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("载入游戏资源"), Category("框架逻辑")]
    public class MainLogic_LoadResource_Bundles_Game : ActionTask
    {
        protected override void OnExecute()
        {
            // The {0} placeholder in the message takes the progress value.
            SingletonUI<LoadProgressPanel>.Instance.Open("正在加载游戏资源,加载不消耗流量的哦({0}%)",ResourceSource.game ,LoadBundlesOver);
        }

        void LoadBundlesOver()
        {
            // The panel is not closed here; LoadSceneOver in the enter-game task closes it.
            SendEvent(LogicMsg.cEnterGame);
        }
    }
}
