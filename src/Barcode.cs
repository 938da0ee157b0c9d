/*
 * Builds a QR code sprite from text with ZXing. Encode writes a 256x256 pixel array into a
 * texture. UpdateQrCode then crops that texture and shows the result on scanImgae.
 */
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

public class Barcode : MonoBehaviour
{
    public Texture2D encoded;
    public Texture2D encoded1;
    public Image scanImgae;

    public void UpdateQrCode(string text)
    {
        encoded = new Texture2D(256, 256);
        // Empty text skips encoding but still goes through the crop below.
        if (text != string.Empty)
        {
            Color32[] pixels = Encode(text, encoded.width, encoded.height);
            encoded.SetPixels32(pixels);
            encoded.Apply();
        }
        encoded1 = new Texture2D(222, 222);
        // The crop starts at (17,17) and ends at 239, so 17 pixels are trimmed from each side of
        // the 256-pixel image.
        encoded1.SetPixels(encoded.GetPixels(17, 17, 222, 222));
        encoded1.Apply();
        // The pivot (0,0) is the sprite's bottom-left corner.
        scanImgae.sprite = Sprite.Create(encoded1, new Rect(0, 0, encoded1.width, encoded1.height), new Vector2(0, 0));
    }

    public static Color32[] Encode(string textForEncoding, int width, int height)
    {
        BarcodeWriter writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }
}
