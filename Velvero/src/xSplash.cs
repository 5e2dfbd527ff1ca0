using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Velvero
{
    /// <summary>
    /// Splash 씬.
    /// </summary>
    public class xSplash : xMonoBehaviour
    {
        /// <summary>
        /// 재생시간
        /// </summary>
        public float DelayTime = 5f;

        protected override void Awake()
        {
            //do not destroy the splash object
            base.Awake();
            DontDestroyOnLoad(this);
        }

        IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);
            SceneManager.LoadSceneAsync(1);
            // One second of DelayTime has already passed before the scene load, so the object
            // lasts DelayTime in all.
            Destroy(gameObject, DelayTime - 1);
        }
    }
}
