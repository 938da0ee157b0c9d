/*
 * Loads the plug bundles behind a progress panel, sends EnterPlug when loading completes, and
 * closes the panel itself.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("载入插件资源"), Category("框架逻辑")]
    public class MainLogic_LoadResource_Bundles_Plug : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<LoadProgressPanel>.Instance.Open("正在加载插件资源,加载不消耗流量的哦({0}%)",ResourceSource.plug ,LoadBundlesOver);
        }

        void LoadBundlesOver()
        {
            SendEvent(LogicMsg.cEnterPlug);
            // Unlike the game and lobby loaders, this closes the progress panel itself, right
            // after sending the event.
            SingletonUI<LoadProgressPanel>.Instance.Close();          
        }
    }
}
