/*
 * Opens the download panel for the lobby's resources; when the download ends, sends the event that
 * moves the state machine to loading them, then hides the panel.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("下载大厅资源"), Category("框架逻辑")]
    public class MainLogic_DownResource_Bundles_Lobby : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<DownProgressPanel>.Instance.Open("正在下载大厅资源({0}%)", ResourceSource.lobby, DownBundlesOver);
        }

        void DownBundlesOver()
        {
            SendEvent(LogicMsg.cLoadLobbyResource);
            SingletonUI<DownProgressPanel>.Instance.Close();
        }
    }
}
