/*
 * Hosts UI objects under one persistent main UI object, tracks them by GameObject name in mUIs,
 * and places each one with anchors and a sibling index. OpenUI loads through ResourceManager,
 * which returns a fresh clone, and, like AddUI, hands the object to AttachToManager, which
 * registers it, parents it and lays it out. Close_UI destroys a UI by name or by object and drops
 * its entry, and OnRelease_UI closes every tracked UI. The static wrappers reach these methods
 * through the singleton instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : SingletonBehaviour<UIManager>
{
    protected GameObject mMainUI            = null;
    protected int mBaseLayer                = 0;
    protected Dictionary<string, GameObject> mUIs   = new Dictionary<string, GameObject>();

    protected override void DoInit()
    {
        mMainUI = SingletonBehaviour<ResourceManager>.Instance.GetResource<GameObject>(ResourceFrom.global, SourceType.UI, "mainui", true);
        Object.DontDestroyOnLoad(mMainUI);

        SingletonUI<DownProgressPanel>.Instance.Close();
        SingletonUI<LoadProgressPanel>.Instance.Close();
        SingletonUI<LoadingPanel>.Instance.Close();
        SingletonUI<NoticePanel>.Instance.Close();

        // mBaseLayer is the main object's child count after setup, and Top placement uses
        // childCount - mBaseLayer as the sibling index. With 3 children at init, the first Top UI
        // gets index 0 and the next gets 4 - 3 = 1. So later Top UIs stack above earlier ones but
        // below the children that were there at init.
        mBaseLayer = mMainUI.transform.childCount;
    }

    public T OpenUI<T>(string name, ResourceFrom loadfrom, Anchor anchor, UILayer uilayer = UILayer.Top, bool package_resource = false) where T : UnityEngine.Object
    {
        T ui = SingletonBehaviour<ResourceManager>.Instance.GetResource<T>(loadfrom, SourceType.UI, name, package_resource);
        if (ui == null)
        {
            return null;
        }

        GameObject gameobject = null;
        // The object attached is either the clone GetResource made or the GameObject that holds
        // the returned component.
        if (typeof(T) == typeof(GameObject))
        {
            gameobject = ui as GameObject;
        }
        else
        {
            gameobject = (ui as Component).gameObject;
        }

        if (uilayer == UILayer.Top)
        {
            AttachToManager(gameobject, anchor, mMainUI.transform.childCount - mBaseLayer);
        }
        else
        {
            // A non-Top UI goes to sibling index 0, beneath all other children.
            AttachToManager(gameobject, anchor, 0);
        }
        return ui;
    }

    public T OpenUI<T>(string name, ResourceFrom loadfrom, Anchor anchor, int uilayer, bool package_resource = false) where T : UnityEngine.Object
    {
        T ui = SingletonBehaviour<ResourceManager>.Instance.GetResource<T>(loadfrom, SourceType.UI, name, package_resource);
        if (ui == null)
        {
            return null;
        }

        GameObject gameobject = null;
        if (typeof(T) == typeof(GameObject))
        {
            gameobject = ui as GameObject;
        }
        else
        {
            gameobject = (ui as Component).gameObject;
        }

        // This overload takes the sibling index exactly as given.
        AttachToManager(gameobject, anchor, uilayer);
        return ui;
    }

    public void AddUI(GameObject ui, Anchor anchor, UILayer uilayer = UILayer.Top)
    {
        if (uilayer == UILayer.Top)
        {
            AttachToManager(ui, anchor, mMainUI.transform.childCount - mBaseLayer);
        }
        else
        {
            AttachToManager(ui, anchor, 0);
        }
    }

    public void AddUI(GameObject ui, Anchor anchor, int layer)
    {
        AttachToManager(ui, anchor, layer);
    }

    protected void Close_UI(string name)
    {
        if (mMainUI == null)
        {
            return;
        }

        GameObject ui = null;
        // A registered name is destroyed and unregistered. Otherwise an error is logged, and a
        // direct child with that name is destroyed if one is found.
        if (mUIs.ContainsKey(name))
        {
            ui = mUIs[name];
            if (ui)
            {
                UnityEngine.Object.Destroy(ui);
            }
            mUIs.Remove(name);
        }
        else
        {
            Debug.LogError("关闭UI:" + name + "失败");
            Transform tr = mMainUI.transform.Find(name);
            if (tr == null)
            {
                return;
            }

            Object.Destroy(tr.gameObject);
        }
    }

    protected void Close_UI(GameObject ui)
    {
        if (mMainUI == null || ui == null)
        {
            return;
        }

        // The entry is removed by the object's name, so any object registered under that name
        // loses its entry. The object itself is destroyed either way.
        if (mUIs.ContainsKey(ui.name))
        {
            mUIs.Remove(ui.name);
        }
        else
        {
            Debug.LogError("run here");
        }

        Object.Destroy(ui);
    }

    protected void OnRelease_UI()
    {
        // The values are copied first because Close_UI removes entries from mUIs, and changing a
        // dictionary while enumerating it throws.
        List<GameObject> uis = new List<GameObject>();
        foreach (string key in mUIs.Keys)
        {
            uis.Add(mUIs[key]);
        }

        for (int i = 0; i < uis.Count; i++)
        {
            Close_UI(uis[i]);
        }

        mUIs.Clear();
    }

    protected void AttachToManager(GameObject ui, Anchor anchor, int layer)
    {
        if (ui == null)
        {
            Debug.LogError("UI Is Null");
            return;
        }

        // A duplicate name is logged and the first object stays in mUIs, but the new one is still
        // parented and laid out.
        if (mUIs.ContainsKey(ui.name))
        {
            Debug.LogError("已经存在了UI:" + ui.name);
        }
        else
        {
            mUIs.Add(ui.name, ui);
        }

        ui.transform.SetParent(mMainUI.transform);
        // The UI must have a RectTransform, or the layout below fails on null.
        RectTransform rectTransform = ui.GetComponent<RectTransform>();

        Vector2 vmin = Vector2.zero;
        Vector2 vmax = Vector2.zero;

        // Point anchors set min and max to the same point, so Right_Center pins to (1, 0.5).
        // Full_Screen stretches from (0,0) to (1,1) with sizeDelta zero, so it fills the parent
        // exactly. An anchor that isn't listed leaves both at (0,0).
        if (anchor == Anchor.Left_Top) { vmin = new Vector2(0.0f, 1.0f); vmax = vmin; }
        else if (anchor == Anchor.Left_Center) { vmin = new Vector2(0.0f, 0.5f); vmax = vmin; }
        else if (anchor == Anchor.Left_Bottom) { vmin = new Vector2(0.0f, 0.0f); vmax = vmin; }

        else if (anchor == Anchor.Center_Top) { vmin = new Vector2(0.5f, 1.0f); vmax = vmin; }
        else if (anchor == Anchor.Center_Center) { vmin = new Vector2(0.5f, 0.5f); vmax = vmin; }
        else if (anchor == Anchor.Center_Bottom) { vmin = new Vector2(0.5f, 0.0f); vmax = vmin; }

        else if (anchor == Anchor.Right_Top) { vmin = new Vector2(1.0f, 1.0f); vmax = vmin; }
        else if (anchor == Anchor.Right_Center) { vmin = new Vector2(1.0f, 0.5f); vmax = vmin; }
        else if (anchor == Anchor.Right_Bottom) { vmin = new Vector2(1.0f, 0.0f); vmax = vmin; }

        else if (anchor == Anchor.Full_Screen) { vmin = new Vector2(0.0f, 0.0f); vmax = new Vector2(1.0f, 1.0f); rectTransform.sizeDelta = Vector2.zero; }
        else if (anchor == Anchor.Top_Horizontal_Full_Screen) { vmin = new Vector2(0.0f, 1.0f); vmax = new Vector2(1.0f, 1.0f); rectTransform.sizeDelta = Vector2.zero; }
        else if (anchor == Anchor.Center_Horizontal_Full_Screen) { vmin = new Vector2(0.0f, 0.5f); vmax = new Vector2(1.0f, 0.5f); rectTransform.sizeDelta = Vector2.zero; }

        rectTransform.anchorMin = vmin;
        rectTransform.anchorMax = vmax;

        // The sibling index sets the draw order, and zero position with unit scale puts the UI
        // exactly on its anchor.
        rectTransform.SetSiblingIndex(layer);
        rectTransform.anchoredPosition = Vector3.zero;
        rectTransform.localScale = Vector3.one;
    }

    public static void CloseUI(string name)
    {
        // Each static wrapper forwards only when Instance evaluates true.
        if (SingletonBehaviour<UIManager>.Instance)
        {
            SingletonBehaviour<UIManager>.Instance.Close_UI(name);
        }
    }

    public static void CloseUI(GameObject ui)
    {
        if (SingletonBehaviour<UIManager>.Instance)
        {
            SingletonBehaviour<UIManager>.Instance.Close_UI(ui);
        }
    }

    public static void OnReleaseUI()
    {
        if (SingletonBehaviour<UIManager>.Instance)
        {
            SingletonBehaviour<UIManager>.Instance.OnRelease_UI();
        }
    }
}
