/*
 * Starts the framework: it loads the StartLoad scene and shows the loading and version panels. It
 * then polls each update until a user record exists, and only then sends InitOver.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("框架初始化"), Category("框架逻辑")]
    public class MainLogic_Init : ActionTask
    {
        protected override void OnExecute()
        {
            SingletonBehaviour<GloSceneManager>.Instance.LoadScene("StartLoad");
            SingletonUI<LoadingPanel2>.Instance.Open("初始化...");
            SingletonBehaviour<VersionPanel>.Instance.Open();
        }

        protected override void OnUpdate()
        {
            // The user record is filled elsewhere; until that happens, each update returns without
            // sending anything.
            if (Singleton<GlobalDataManager>.Instance.global_user_info == null)
            {
                return;
            }

            SendEvent(LogicMsg.cInitOver);
        }
    }
}
