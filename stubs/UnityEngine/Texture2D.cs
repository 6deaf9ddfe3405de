// Stand-in for the Unity engine's Texture2D: pixels in memory, rows bottom-up as in Unity; LoadImage decodes PNG through StbImageSharp. Nothing is uploaded to a GPU.
using StbImageSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width;
        public int height;
        Color[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                // The PNG's rows run top-down.
                int p = ((height - 1 - i / width) * width + i % width) * 4;
                pixels[i] = new Color(image.Data[p] / 255f, image.Data[p + 1] / 255f, image.Data[p + 2] / 255f, image.Data[p + 3] / 255f);
            }
            return true;
        }
    }
}
