using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GloSceneManager : SingletonBehaviour<GloSceneManager>
{
    public void LoadScene(string name)
    {
        LoadScene(name, null);
    }

    public void LoadScene(string name, System.Action over)
    {
        StartCoroutine(Load(name, over));
    }

    private IEnumerator Load(string name, System.Action over)
    {
        yield return SceneManager.LoadSceneAsync(name);
        if (over != null)
        {
            over();
        }
    }

    /// <summary>
    /// Makes info the scene to enter and asks the framework to enter it as a lobby or a game.
    /// </summary>
    public void EnterScene(enter_scene_info info, SceneType type)
    {
        Singleton<GlobalDataManager>.Instance.SetEnterSceneInfo(info);
        SingletonBehaviour<LogicManager>.Instance.SendEvent(type == SceneType.lobby ? LogicMsg.cEnterLobby : LogicMsg.cEnterGame);
    }

    public void EnterLastScene(SceneType type)
    {
        EnterScene(Singleton<GlobalDataManager>.Instance.last_enter_scene_info, type);
    }
}
