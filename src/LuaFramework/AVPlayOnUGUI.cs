/*
 * Shows a VideoPlayer's frames on a uGUI element on the same GameObject. In Image mode the player
 * renders into a 512x512 RenderTexture, and each frame Update copies that into a new Texture2D and
 * Sprite. In RawImage mode the player runs in APIOnly mode, and Update hands its texture straight
 * to the RawImage. Start must run before Update, since it fetches the components that both paths
 * use.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;


namespace LuaFramework
{
    public class AVPlayOnUGUI : MonoBehaviour
    {
        private RenderTexture movie;
        private Image image;
        private RawImage rawImage;
        private VideoPlayer player;

        public enum UIMode
        {
            None,
            Image,
            RawImage,
        };
        public UIMode UI;

        void Start()
        {
            // Start assigns RawImage before branching, so any value set in the Inspector is
            // replaced.
            UI = UIMode.RawImage;
            movie = new RenderTexture(512, 512, 24);
            player = GetComponent<VideoPlayer>();
            if (UI == UIMode.Image) {
                image = GetComponent<Image> ();
                player.renderMode = VideoRenderMode.RenderTexture;
                player.targetTexture = movie;
            } else if (UI == UIMode.RawImage) {
                rawImage = GetComponent<RawImage> ();
                player.renderMode = VideoRenderMode.APIOnly;
                player.errorReceived += ErrorEventHandler;
            }
        }


        public void ErrorEventHandler(VideoPlayer source, string message)
        {
            ErrorLog.Log(message);
        }

        void Update()
        {
            if (UI == UIMode.Image) {
                if (player.targetTexture == null)
                    return;
                int width = player.targetTexture.width;
                int height = player.targetTexture.height;
                Texture2D t = new Texture2D (width, height, TextureFormat.ARGB32, false);
                // ReadPixels copies from the active render texture, so the target must be made
                // active first.
                RenderTexture.active = player.targetTexture;
                t.ReadPixels (new Rect (0, 0, width, height), 0, 0);
                t.Apply ();
                image.sprite = Sprite.Create (t, new Rect (0, 0, t.width, t.height), new Vector2 (0.5f, 0.5f));
            }

            if (UI == UIMode.RawImage)
            {
                // In APIOnly mode the texture stays null until the player has produced a frame.
                if (player.texture == null)
                    return;
                rawImage.texture = player.texture;
            }
        }
    }
}
