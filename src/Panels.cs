/*
 * Text panels built on SingletonUI: loading notices with or without a percentage, a notice whose
 * buttons close it before running the stored callback, and a corner label showing the SDK
 * versions.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : SingletonUI<LoadingPanel>
{
    public void Open(string content, float progress, bool show_progress)
    {
        // Example: progress 0.456 with show_progress gives the content followed by 45%, since the
        // cast cuts toward zero.
        Show(show_progress ? content + (int)(progress * 100) + "%" : content);
    }
}

public class LoadingPanel2 : SingletonUI<LoadingPanel2>
{
    public void Open(string content)
    {
        Show(content);
    }
}

/// <summary>
/// A notice with an ok button and, when there is something to cancel, a cancel button; each closes it, then calls
/// back.
/// </summary>
public class NoticePanel : SingletonUI<NoticePanel>
{
    public Button okButton;
    public Button cancelButton;
    private System.Action mOk;
    private System.Action mCancel;

    private void Awake()
    {
        okButton = AddButton("ok", () => { Answer(mOk); });
        cancelButton = AddButton("cancel", () => { Answer(mCancel); });
    }

    private Button AddButton(string name, System.Action click)
    {
        GameObject button = new GameObject(name);
        button.transform.SetParent(transform);
        Button result = button.AddComponent<Button>();
        result.onClick.AddListener(click);
        return result;
    }

    private void Answer(System.Action call_back)
    {
        // The notice is closed first, so a callback that opens it again leaves it on screen.
        Close();
        if (call_back != null)
        {
            call_back();
        }
    }

    public void Open(string content, System.Action ok, System.Action cancel)
    {
        mOk = ok;
        mCancel = cancel;
        // The cancel button appears only when a cancel callback is given. Both callbacks are
        // replaced on each Open, so an answer runs the callbacks of the latest notice.
        cancelButton.gameObject.SetActive(cancel != null);
        Show(content);
    }

    public void Open(string content, System.Action ok)
    {
        Open(content, ok, null);
    }
}

/// <summary>
/// The plug's versions, in a corner while the plug starts.
/// </summary>
public class VersionPanel : SingletonBehaviour<VersionPanel>
{
    public Text text;

    protected override void DoInit()
    {
        // The label is added once here and then hidden; Open fills it with the SDK code version
        // and bundle version joined by a dot.
        text = gameObject.AddComponent<Text>();
        SingletonBehaviour<UIManager>.Instance.AddUI(gameObject, Anchor.Right_Bottom);
        gameObject.SetActive(false);
    }

    public void Open()
    {
        text.text = "SDK:" + GameConfig.gPlug_Conf.sdk_code_version + "." + GameConfig.gPlug_Conf.sdk_bundle_version;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
