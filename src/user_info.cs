/// <summary>
/// The player as the host logs in, with what the server hands out (userDesID, customID).
/// </summary>
[System.Serializable]
public class user_info
{
    public string token;
    public string enterSceneID;
    public string vip;
    public string packageID;
    public string userDesID;
    public string customID;
}
