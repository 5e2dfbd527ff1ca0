/*
 * Instance wrappers that load a scene by index or name, open a URL or quit, so UI events can call
 * them on a component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Velvero
{
  public class xUnityApplication : xMonoBehaviour
  {
    public void LoadScene(int Index)
    {
      SceneManager.LoadScene(Index);
    }

    public void LoadScene(string Name)
    {
      SceneManager.LoadScene(Name);
    }

    public void OpenURL(string URL)
    {
      Application.OpenURL(URL);
    }

    public void Quit()
    {
      Application.Quit();
    }
  }
}
