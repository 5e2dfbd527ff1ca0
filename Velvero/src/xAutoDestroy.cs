/*
 * Destroys its own game object LifeTime seconds after Start, one second unless changed.
 */
using UnityEngine;

namespace Velvero
{
  public class xAutoDestroy : xMonoBehaviour
  {
    public float LifeTime = 1f;

    public void Start()
    {
      Destroy(gameObject, LifeTime);
    }
  }
}
