using UnityEngine;

/// <summary>
/// A QR code texture for a text, made with Barcode's encoder.
/// </summary>
public class QRCodeTool
{
    private Texture2D mQRimage;

    public void EncodeQRCode(string code, Vector2 size)
    {
        Texture2D image = new Texture2D((int)size.x, (int)size.y);
        image.SetPixels32(Barcode.Encode(code, image.width, image.height));
        image.Apply();
        mQRimage = image;
    }

    public Texture2D GetQRimage()
    {
        return mQRimage;
    }
}
