// Stand-in for IcecreamView: a view is a GameObject with a connector and its modules; the connector opens the view
// (the host's UI code calls that: OnInitView once, OnOpenView on each open) and closes it.
using UnityEngine;

namespace IcecreamView
{
    public class GameViewAbstractModule : MonoBehaviour
    {
        public GameViewConnector viewConnector;
        internal bool initialized;

        public virtual void OnInitView() { }
        public virtual void OnOpenView() { }
    }

    public class GameViewConnector : MonoBehaviour
    {
        public void OpenView()
        {
            gameObject.SetActive(true);
            foreach (GameViewAbstractModule module in gameObject.GetComponents<GameViewAbstractModule>())
            {
                module.viewConnector = this;
                if (!module.initialized)
                {
                    module.initialized = true;
                    module.OnInitView();
                }
                module.OnOpenView();
            }
        }

        public void CloseView() => gameObject.SetActive(false);
    }
}
