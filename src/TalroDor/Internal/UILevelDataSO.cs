/*
 * Holds a level's display data and keeps a screenshot as a Base64-encoded PNG in byteString so it
 * serializes as text. SaveImage captures the screen into texture and fills byteString; LoadImage
 * decodes byteString back into texture. Crop copies a square region centred on (x, y), moving the
 * centre inward so the square fits the screen.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;


namespace TalroDor.Internal
{
    public class UILevelDataSO : ScriptableObject
    {
        public string Name;
        public int levelNum;

        public LevelInterface levelPrefab;
        public Texture2D texture;
        public Texture2D textureDefault;

        public string byteString;
        public void SaveImage()
        {
            texture = ScreenCapture.CaptureScreenshotAsTexture();

            byte[] byteArray = texture.EncodeToPNG();
            byteString = System.Convert.ToBase64String(byteArray);
        }

        public Texture2D Crop(Texture2D tex, int x, int y, int cropSize)
        {
            // The result is a cropSize by cropSize RGB24 texture without mipmaps; it is returned
            // blank when the crop cannot fit.
            Texture2D newTex = new Texture2D(cropSize, cropSize, TextureFormat.RGB24, false);

            Debug.Log(x);
            Debug.Log(y);
            Debug.Log(x - cropSize / 2);
            Debug.Log(y - cropSize / 2);
            Debug.Log(cropSize);
            // Example: with cropSize 200 and x 50, the left edge would be -50, so x becomes 100
            // and the square starts at 0. The same shift applies to each side.
            if(0 > x - cropSize / 2)
            {
                x = cropSize / 2;
            }

            if (Screen.width < x + cropSize /2)
            {
                x = Screen.width - cropSize / 2;
            }

            if (0 > y - cropSize / 2)
            {
                y = cropSize / 2;
            }

            if (Screen.height < y + cropSize / 2)
            {
                y = Screen.height - cropSize / 2;
            }

            // This is still true only when cropSize is larger than the screen width or height.
            // Bounds use Screen size, not the size of tex.
            if(0 > x - cropSize / 2 || 0 > y - cropSize / 2 || Screen.width < x + cropSize / 2 || Screen.height < y + cropSize / 2)
            {
                Debug.Log("unable to return image");
                return newTex;
            }
            
            Debug.Log(tex.GetPixels(x - cropSize/2, y - cropSize/2, cropSize, cropSize).Length);
            Color[] pix = tex.GetPixels(x - cropSize / 2, y - cropSize / 2, cropSize, cropSize);

            newTex.SetPixels(0, 0, cropSize, cropSize, pix);
            newTex.Apply();

            return newTex;
        }

        public void LoadImage()
        {
            // An empty or null string leaves the current texture unchanged.
            if (String.IsNullOrEmpty(byteString)) { return; }
            if (byteString != null)
            {
                if (byteString.Length > 1)
                {
                    byte[] bytes = System.Convert.FromBase64String(byteString);
                    // LoadImage replaces the screen-sized placeholder with the PNG's own
                    // dimensions.
                    texture = new Texture2D(Screen.width, Screen.height);
                    texture.LoadImage(bytes);
                }
            }
        }
    }
}
