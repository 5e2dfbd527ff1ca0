using System.Collections;
using System.Collections.Generic;
using Dorvaria.Japan;
using UnityEngine;
using UnityEngine.SceneManagement;

public class sslReloadScene : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait after clearing event data before scene 0 is loaded.
    /// </summary>
    public float delayTime = 1;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ReloadScene());
    }

    private IEnumerator ReloadScene()
    {
        // Events may be null if never loaded, so clear only when present; the load flag is reset
        // either way so scene 0 reloads event data.
        if(DB_Event.Events != null)
        {
            DB_Event.Events.Clear();
        }
        DB_Event.IsLoadData = false;
        yield return new WaitForSeconds(delayTime);
        SceneManager.LoadScene(0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
