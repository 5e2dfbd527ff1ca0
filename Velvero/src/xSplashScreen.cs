using UnityEngine;
using UnityEngine.SceneManagement;

namespace Velvero
{
    /// <summary>
    /// Splash 씬.
    /// </summary>
    public class xSplashScreen : xMonoBehaviour
    {
        public enum eScaleType
        {
            Center,
            ScaleToFit,
            ScaleToFill
        }

        public eScaleType ScaleType = eScaleType.ScaleToFit;
        public Texture2D[] BGImages;
        public float DelayTime = 5f;

        GUITexture BGTexture;

        public static xSplashScreen I;

        protected override void Awake()
        {
            //do not destroy the splash object
            base.Awake();
            I = this;
            // Stays alive across the scene load so the image remains visible until DelayTime has
            // passed.
            DontDestroyOnLoad(this);

            //if BGImage is not set, stop!
            if (BGImages == null || BGImages.Length == 0 || BGImages[0] == null)
            {
                Debug.LogError("BGImages == 0");
                return;
            }

            //generate a camera gui texture

            BGTexture = gameObject.AddComponent<GUITexture>();
            // One of the images is picked at random on each launch.
            BGTexture.texture = BGImages[Random.Range(0, BGImages.Length)];

            //The splash screen is always presented centered on the screen
            BGTexture.transform.position = new Vector3(0.5f, 0.5f, 0f);
            //scale it to zero to prevent any sudden flashing/appearance of the splash screen
            BGTexture.transform.localScale = new Vector3(0f, 0f, 1f);

            var width = 0f;
            var height = 0f;

            switch (ScaleType)
            {
                case eScaleType.Center:
                    {
                        width = BGTexture.texture.width;
                        height = BGTexture.texture.height;
                        break;
                    }
                case eScaleType.ScaleToFit:
                    {
                        if (Screen.width >= Screen.height)
                        {
                            width = Screen.width;
                            height = width * BGTexture.texture.height / BGTexture.texture.width;
                        }
                        else
                        {
                            // In portrait the height is taken from the screen height and the width
                            // keeps the image's aspect.
                            height = Screen.height;
                            width = height * BGTexture.texture.width / BGTexture.texture.height;
                        }
                        break;
                    }

                case eScaleType.ScaleToFill:
                    {
                        width = Screen.width;
                        height = Screen.height;
                        break;
                    }

            }

            // Centring the inset on the viewport position places the middle of the image at the
            // middle of the screen.
            var x = -width / 2f;
            var y = -height / 2f;

            BGTexture.pixelInset = new Rect(x, y, width, height);

            Debug.Log("xSplashScreen.ScreenRange=" + BGTexture.pixelInset);
        }

        void Start()
        {
            //load next scene
            SceneManager.LoadScene(1);
            //destroy this game object after delayTime
            Destroy(gameObject, DelayTime);
        }

        public void Close()
        {
            Destroy(BGTexture);
        }
    }
}
