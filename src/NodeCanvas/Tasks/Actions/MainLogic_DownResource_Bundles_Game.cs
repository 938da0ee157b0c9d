/*
 * Opens the download panel for the game's resources; when the download ends, sends the event that
 * moves the state machine to loading them, then hides the panel.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("下载游戏资源"), Category("框架逻辑")]
    public class MainLogic_DownResource_Bundles_Game : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<DownProgressPanel>.Instance.Open("正在下载游戏资源({0}%)", ResourceSource.game, DownBundlesOver);
        }

        void DownBundlesOver()
        {
            SendEvent(LogicMsg.cLoadGameResource);
            SingletonUI<DownProgressPanel>.Instance.Close();
        }
    }
}
