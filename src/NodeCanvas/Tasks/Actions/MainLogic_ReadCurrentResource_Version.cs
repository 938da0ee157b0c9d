/*
 * Shows a loading panel for the version check and immediately sends EnterPlug, without waiting for
 * any result.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("读取当前资源版本"), Category("框架逻辑")]
    public class MainLogic_ReadCurrentResource_Version : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonUI<LoadingPanel>.Instance.Open("检测当前资源版本...",0.5f,true);
            SendEvent(LogicMsg.cEnterPlug);
        }
    }
}
