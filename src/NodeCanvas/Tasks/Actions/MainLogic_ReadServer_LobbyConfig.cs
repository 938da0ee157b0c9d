/*
 * Registers a framework logic action task that overrides none of the task callbacks.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("读取服务器大厅配置数据"), Category("框架逻辑")]
    public class MainLogic_ReadServer_LobbyConfig : ActionTask
    {
    }
}
