// Stand-in for the host that runs the Unity player: it takes the server-list address from its first argument,
// creates the GlobalManager object and runs frames until Application.Quit.
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        public static void Main(string[] args)
        {
            GameConfig.cServerListAddress = args.Length > 0 ? args[0] : "http://127.0.0.1:6957";
            new GameObject("GlobalManager").AddComponent<GlobalManager>();
            while (!Application.isQuit)
            {
                Loop.Frame();
                Thread.Sleep(16);
            }
        }
    }
}
