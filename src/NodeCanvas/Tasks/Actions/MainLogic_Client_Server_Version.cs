/*
 * Registers a framework logic action task that overrides none of the task callbacks.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("客户端比配服务器版本是否一致"), Category("框架逻辑")]
    public class MainLogic_Client_Server_Version : ActionTask
    {
    }
}
