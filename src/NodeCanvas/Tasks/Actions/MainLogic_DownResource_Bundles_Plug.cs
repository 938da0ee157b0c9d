/*
 * Opens the download panel for the plug's own resources; when the download ends, sends the event
 * that moves the state machine to loading them, then hides the panel.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("下载插件资源"), Category("框架逻辑")]
    public class MainLogic_DownResource_Bundles_Plug : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<DownProgressPanel>.Instance.Open("正在下载插件资源({0}%)", ResourceSource.plug, DownBundlesOver);
        }

        void DownBundlesOver()
        {
            SendEvent(LogicMsg.cLoadPlugResource);
            SingletonUI<DownProgressPanel>.Instance.Close();
        }
    }
}
