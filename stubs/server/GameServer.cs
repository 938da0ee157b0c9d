// Stand-in for the game server: the server list, the player's scene data with its keys, the operation log, the
// Balloon calls and the resource downloads, on HttpListener bound to 127.0.0.1 only. It shares the RSA key pair
// of Resources/config/rsakey.xml with the client and hands out a DES key per login; base64 on the wire.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class GameServer
{
    public readonly string address;
    /// <summary>The channels that the server list knows; another one is refused.</summary>
    public readonly HashSet<int> channels = new HashSet<int> { 1 };
    /// <summary>The operation logs received, as sent.</summary>
    public readonly List<string> operations = new List<string>();
    /// <summary>Each customer's best score, as the client submits it.</summary>
    public readonly Dictionary<string, int> best = new Dictionary<string, int>();
    public int awardScore = 100;

    // enterSceneID -> scene info: a game that exits the plug, a lobby, a game that returns to the lobby.
    readonly Dictionary<string, object> scenes = new Dictionary<string, object>
    {
        ["1010"] = new { enter_scene_name = "balloon", enter_scene_mould_id = "A1", enter_scene_type = 1, return_type = 0 },
        ["1020"] = new { enter_scene_name = "hall", enter_scene_mould_id = "L1", enter_scene_type = 0, return_type = 1 },
        ["1030"] = new { enter_scene_name = "balloon", enter_scene_mould_id = "A1", enter_scene_type = 1, return_type = 1 },
    };
    readonly Dictionary<int, byte[]> desKeys = new Dictionary<int, byte[]>();
    readonly string files;
    readonly RSA rsa = RSA.Create();
    readonly HttpListener listener = new HttpListener();

    public GameServer(int port, string files)
    {
        address = "http://127.0.0.1:" + port;
        this.files = files;
        rsa.FromXmlString(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "rsakey.xml")));
        listener.Prefixes.Add(address + "/");
    }

    public static void Main(string[] args)
    {
        GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 6957, args.Length > 1 ? args[1] : "files");
        server.Start();
        Console.WriteLine("game server stand-in on " + server.address + ", files from " + Path.GetFullPath(server.files));
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try { Handle(listener.GetContext()); }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    void Handle(HttpListenerContext context)
    {
        byte[] body;
        try
        {
            lock (this) body = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(context.Request.Url.Query));
        }
        catch (Exception e)
        {
            Console.WriteLine("game server: " + context.Request.Url + ": " + e.Message);
            body = null;
        }
        context.Response.StatusCode = body == null ? 404 : 200;
        if (body != null) context.Response.OutputStream.Write(body);
        context.Response.Close();
    }

    byte[] Answer(string path, NameValueCollection query)
    {
        if (path.StartsWith("/files/"))
        {
            string file = Path.Combine(files, path.Substring("/files/".Length));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
        switch (path)
        {
            case "/PlugServer/interface/getPath":
                return Json(channels.Contains(int.Parse(query["channelID"]))
                    ? new { flag = 1, msg = "", result = (object)new { bundle_id = "1", download_url = address + "/files/", resultMsg = address } }
                    : new { flag = 0, msg = "unknown channel", result = (object)null });
            case "/activityConfiguration/activityToConfigure":
                return Json(Login(HttpUtility.ParseQueryString(Rsa(query["data"], false))));
            case "/plugout/saveUserOperate":
                operations.Add(query["opCode"]);
                return Json(new { flag = 1 });
        }

        // The Balloon calls: DES both ways, with the key of the login that userDesID names.
        byte[] key = desKeys[int.Parse(query["userDesID"])];
        NameValueCollection fields = HttpUtility.ParseQueryString(Des(query["data"], key, false));
        string customer = fields["customerId"];
        object answer;
        switch (path)
        {
            case "/balloon/getAward":
                int score = int.Parse(fields["score"]);
                answer = score >= awardScore
                    ? new { flag = 1, result = (object)new { prize_description = "气球奖品:得分" + score } }
                    : new { flag = 0, result = (object)new { } };
                break;
            case "/balloon/updatePlayerRank":
                best[customer] = int.Parse(fields["score"]);
                answer = new { flag = 1 };
                break;
            case "/balloon/getPlayerRank":
                answer = new
                {
                    flag = 1,
                    result = best.TryGetValue(customer, out int own)
                        ? new { score = own, rownum = 1 + best.Values.Count(s => s > own) }
                        : (object)new { },
                };
                break;
            case "/balloon/getRankList":
                answer = new
                {
                    flag = 1,
                    result = best.OrderByDescending(b => b.Value).Skip(int.Parse(fields["start"])).Take(int.Parse(fields["count"]))
                        .Select(b => new { customer_id = b.Key, score = b.Value }),
                };
                break;
            default:
                return null;
        }
        return Encoding.UTF8.GetBytes(Des(JsonSerializer.Serialize(answer), key, true));
    }

    // A known scene and a token give a new DES key (secId, secKey) and the scene; otherwise secId 0.
    object Login(NameValueCollection fields)
    {
        if (string.IsNullOrEmpty(fields["token"]) || !scenes.TryGetValue(fields["enterSceneID"] ?? "", out object scene))
            return new { preData = Rsa(JsonSerializer.Serialize(new { secId = 0, secKey = "" }), true), lastData = "" };

        int secId = desKeys.Count + 1;
        string secKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
        desKeys[secId] = Encoding.UTF8.GetBytes(secKey);
        var plug = new
        {
            flag = 1,
            msg = "",
            result = new { scene_info = JsonSerializer.Serialize(scene), channel_id = 1, server_version = 1, customerId = "C" + fields["token"] },
        };
        return new
        {
            preData = Rsa(JsonSerializer.Serialize(new { secId, secKey }), true),
            lastData = Des(JsonSerializer.Serialize(plug), desKeys[secId], true),
        };
    }

    static byte[] Json(object value) => Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value));

    string Rsa(string text, bool encrypt) => encrypt
        ? Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), RSAEncryptionPadding.Pkcs1))
        : Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), RSAEncryptionPadding.Pkcs1));

    static string Des(string text, byte[] key, bool encrypt)
    {
        using DES des = DES.Create();
        des.Key = key;
        des.IV = key;
        if (!encrypt)
        {
            byte[] data = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
        }
        byte[] plain = Encoding.UTF8.GetBytes(text);
        return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
    }
}
