using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain singleton, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}

/// <summary>
/// Manager singleton: the last one that woke is the instance (a platform subclass too); asked for before any exists,
/// one is added on a new object.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        mInstance = this as T;
        DoInit();
    }

    private void Update()
    {
        DoUpdate(Time.deltaTime);
    }

    private void OnDestroy()
    {
        DoDestroy();
    }

    protected virtual void DoInit() { }
    protected virtual void DoUpdate(float delta) { }
    protected virtual void DoDestroy() { }
}

/// <summary>
/// Panel singleton: made in code on first use with a text, attached through the UIManager and hidden until opened.
/// </summary>
public class SingletonUI<T> : MonoBehaviour where T : SingletonUI<T>
{
    private static T mInstance;
    public Text text;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject ui = new GameObject(typeof(T).Name);
                ui.SetActive(false);
                mInstance = ui.AddComponent<T>();
                mInstance.text = ui.AddComponent<Text>();
                SingletonBehaviour<UIManager>.Instance.AddUI(ui, Anchor.Full_Screen);
            }
            return mInstance;
        }
    }

    protected void Show(string content)
    {
        text.text = content;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
