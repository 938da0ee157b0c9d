/*
 * Turns a string into a QR code texture on a RawImage. The coroutine creates a QRCodeTool once,
 * asks it to encode at qrimgPixel size, then checks every frame until GetQRimage returns a
 * texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IcecreamView;
using M.Http;

public class Balloon_QRCodeLogic : GameViewAbstractModule
{
	public RawImage QRCodeimage;
	private QRCodeTool qrCodeTool;
	public Vector2 qrimgPixel = new Vector2 (512,512);
    public void ShowQRcode(string code)
    {
        // The string argument must match the coroutine method's name.
        StartCoroutine("creatQRCode", code);
    }


    public IEnumerator creatQRCode(string code)
	{
		if (qrCodeTool == null) {
			qrCodeTool = new QRCodeTool ();
		}
		qrCodeTool.EncodeQRCode (code, qrimgPixel);
		while (true) {
			if (qrCodeTool.GetQRimage () != null) {
				QRCodeimage.texture = qrCodeTool.GetQRimage ();
				break;
			}
			else 
				yield return 0;
		}
		yield return 0;
	}


}
