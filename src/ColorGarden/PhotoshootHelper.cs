/*
 * Captures camera images in two ways. One is a fixed 512×910 render of only the "Photobooth"
 * layer, returned as a texture; the other is a full-screen render written to share.png in an Icons
 * folder under persistent data. Start empties or creates that folder and allocates the reusable
 * render texture, so captures depend on Start having run. Both capture paths borrow the camera's
 * target texture and reset it afterwards.
 */
using System.IO;
using UnityEngine;

namespace ColorGarden
{
    public class PhotoshootHelper : MonoBehaviour, IPhotoshootHelper
    {
        [SerializeField] private Camera _camera;

        private string SavesPath;

        private RenderTexture _screenShotRenderTexture;

        private void Start()
        {
            SavesPath = Path.Combine(Application.persistentDataPath, "Icons");
            // Deletes only files at the top level of the folder, so an earlier share image is gone
            // after each launch.
            if (Directory.Exists(SavesPath))
            {
                var files = Directory.GetFiles(SavesPath);
                foreach (var file in files)
                {
                    File.Delete(file);
                }
            }
            else
            {
                Directory.CreateDirectory(SavesPath);
            }

            var screenShotWidth = 512;
            var screenShotHeight = 910;
            
            // Reused by every photobooth capture and released in OnDestroy.
            _screenShotRenderTexture = new RenderTexture(screenShotWidth, screenShotHeight, 32);
        }


        private float _heightToWidth = 0.8f;
        
        
        private Texture2D ScreenshotShare(){
            int resWidth = Screen.width;
            int resHeight = Screen.height;
            
            // A temporary texture matching the screen size, destroyed before returning; the
            // returned Texture2D belongs to the caller.
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 32);
            _camera.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
            _camera.Render();
            RenderTexture.active = rt;
            
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            screenShot.Apply();
            
            _camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            return screenShot;
        }

        private Texture2D   Screenshot(){
            // Culling mask, clear flags and aspect are changed for this render and restored at the
            // end, so other rendering sees the camera as before.
            int defaultCullingMask = _camera.cullingMask;
            _camera.cullingMask = LayerMask.GetMask("Photobooth");
            _camera.clearFlags = CameraClearFlags.Nothing;
            // 9:16, matching the 512×910 target (512 / 910 ≈ 0.5626).
            _camera.aspect = 0.5625f;
            int resWidth = 512;
            int resHeight = 910;
            _camera.targetTexture = _screenShotRenderTexture;
            RenderTexture.active = _screenShotRenderTexture;
            // Clears colour to transparent without touching depth, because the camera is set not
            // to clear by itself.
            GL.Clear(false, true, Color.clear);
            _camera.Render();
            Texture2D screenShot = new Texture2D(resWidth, resHeight,TextureFormat.ARGB32, false);
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            screenShot.Apply();
            _camera.targetTexture = null;
            RenderTexture.active = null;
            _camera.cullingMask = defaultCullingMask;
            _camera.clearFlags = CameraClearFlags.SolidColor;
            _camera.ResetAspect();
            return screenShot;
        }

        
        public Texture2D TakeScreenshot()
        {
            return Screenshot();
        }

        [ContextMenu("Do")]
        public string SavePhotoForSharing()
        {
            Texture2D screenShot = ScreenshotShare();
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            string filename = Path.Combine(SavesPath, "share.png"); 
            // Overwrites any earlier share.png; the full path is returned to the caller.
            File.WriteAllBytes(filename, bytes);
            Debug.Log("Saved !");
            return filename;
        }
        
        

        private void OnDestroy()
        {
            Destroy(_screenShotRenderTexture);
        }
    }
}
