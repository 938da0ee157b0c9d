using System.Collections;
using UnityEngine;

public class HttpRespondData
{
    public string respond;
}

/// <summary>
/// Requests to the servers. A null callback is allowed.
/// </summary>
public class MessageManager : SingletonBehaviour<MessageManager>
{
    public void SendMsg(string url, System.Action<WWW> ok, System.Action<WWW> fail)
    {
        StartCoroutine(Send(url, ok, fail));
    }

    private IEnumerator Send(string url, System.Action<WWW> ok, System.Action<WWW> fail)
    {
        WWW www = new WWW(url);
        yield return www;
        System.Action<WWW> call_back = string.IsNullOrEmpty(www.error) ? ok : fail;
        if (call_back != null)
        {
            call_back(www);
        }
    }

    /// <summary>
    /// Joins the fields named after "?" in path with values, encrypts them by type and sends them to the server as
    /// "data"; a DES request names its key by userDesID.
    /// </summary>
    public void HttpSend(string path, System.Action<HttpRespondData> ok, System.Action<HttpRespondData> fail, EncryType type, params object[] values)
    {
        string[] parts = JoinQuery(path, values).Split('?');
        string url = GameConfig.cServerAddress + parts[0] + "?data=" +
            System.Uri.EscapeDataString(SingletonBehaviour<EncryManager>.Instance.Encrypt(parts[1], type));
        if (type == EncryType.DES)
        {
            url += "&userDesID=" + Singleton<GlobalDataManager>.Instance.global_user_info.userDesID;
        }
        SendMsg(url, (WWW www) => { Respond(ok, www); }, (WWW www) => { Respond(fail, www); });
    }

    private void Respond(System.Action<HttpRespondData> call_back, WWW www)
    {
        if (call_back != null)
        {
            HttpRespondData data = new HttpRespondData();
            data.respond = www.text;
            call_back(data);
        }
    }

    /// <summary>
    /// "path?a;b" with values v1, v2 gives "path?a=v1&amp;b=v2", each value escaped for a URL.
    /// </summary>
    public static string JoinQuery(string path, params object[] values)
    {
        string[] parts = path.Split('?');
        string[] names = parts[1].Split(';');
        for (int i = 0; i < names.Length; i++)
        {
            names[i] += "=" + System.Uri.EscapeDataString(values[i] == null ? string.Empty : values[i].ToString());
        }
        return parts[0] + "?" + string.Join("&", names);
    }
}
