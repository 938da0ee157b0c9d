using System.Collections.Generic;
using LitJson;

/// <summary>
/// A JSON reply read through LitJson; flag is the reply's "flag" as text.
/// </summary>
public class FJsonData
{
    private JsonData mData;
    public string flag;

    /// <summary>
    /// Null for text that does not parse.
    /// </summary>
    public static FJsonData CreateData(string text)
    {
        try
        {
            FJsonData result = new FJsonData();
            result.mData = JsonMapper.ToObject(text);
            result.flag = result.GetValueOfString("flag");
            return result;
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Decrypts the reply by type first; null for one that does not decrypt or parse.
    /// </summary>
    public static FJsonData CreateData(HttpRespondData data, EncryType type)
    {
        try
        {
            return CreateData(SingletonBehaviour<EncryManager>.Instance.Decrypt(data.respond, type));
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    public string GetValueOfString(string key)
    {
        if (!mData.IsObject || !mData.ContainsKey(key) || mData[key] == null)
        {
            return null;
        }
        return mData[key].ToString();
    }

    public Dictionary<string, object> GetValueOfDictionary(string key)
    {
        return ToDictionary(mData[key]);
    }

    public List<Dictionary<string, object>> GetValueOfListAndDic(string key)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        JsonData items = mData[key];
        for (int i = 0; i < items.Count; i++)
        {
            list.Add(ToDictionary(items[i]));
        }
        return list;
    }

    private static Dictionary<string, object> ToDictionary(JsonData data)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        foreach (string key in data.Keys)
        {
            result[key] = data[key];
        }
        return result;
    }
}
