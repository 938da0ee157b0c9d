// Stand-in for the Unity flavour of ZXing.Net: a BarcodeWriter whose output is Unity pixels. The encoding is the real
// ZXing.Net encoder's; this renderer only turns its matrix into Color32 pixels.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }
}

namespace ZXing.Rendering
{
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        // A texture's row 0 is its bottom row, so the matrix's top row goes last.
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            Color32[] pixels = new Color32[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    pixels[(matrix.Height - 1 - y) * matrix.Width + x] = matrix[x, y] ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255);
            return pixels;
        }
    }
}
