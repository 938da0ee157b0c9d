/*
 * Turns UTF-8 text into base64 ciphertext and back, either with RSA and PKCS#1 padding or with a
 * new DES object made for each call; Decrypt runs the same steps in reverse. SetDesKey has to run
 * before any DES call, since CreateDes reads mDesKey at that moment.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// RSA with the key pair of config/rsakey, and DES with the key that the server hands out; base64 on the wire.
/// </summary>
public class EncryManager : SingletonBehaviour<EncryManager>
{
    private RSA mRSA;
    private byte[] mDesKey;

    protected override void DoInit()
    {
        // The key XML is read from the global config resources, so they must be loadable when this
        // manager wakes.
        mRSA = RSA.Create();
        mRSA.FromXmlString(SingletonBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(
            ResourceFrom.global, SourceType.Config, "rsakey", true).text);
    }

    public void SetDesKey(string key)
    {
        mDesKey = Encoding.UTF8.GetBytes(key);
    }

    public string Encrypt(string text, EncryType type)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        return System.Convert.ToBase64String(type == EncryType.DES
            ? CreateDes().CreateEncryptor().TransformFinalBlock(data, 0, data.Length)
            : mRSA.Encrypt(data, RSAEncryptionPadding.Pkcs1));
    }

    public string Decrypt(string text, EncryType type)
    {
        byte[] data = System.Convert.FromBase64String(text);
        return Encoding.UTF8.GetString(type == EncryType.DES
            ? CreateDes().CreateDecryptor().TransformFinalBlock(data, 0, data.Length)
            : mRSA.Decrypt(data, RSAEncryptionPadding.Pkcs1));
    }

    /// <summary>
    /// DES needs an 8-byte key and an 8-byte IV, and both come from the same bytes here, so the
    /// string given to SetDesKey must encode to exactly eight UTF-8 bytes.
    /// </summary>
    private DES CreateDes()
    {
        DES des = DES.Create();
        des.Key = mDesKey;
        des.IV = mDesKey;
        return des;
    }
}
