/*
 * Keeps this object alive across scene loads, marked in Awake after the base setup.
 */
using UnityEngine;

namespace Velvero
{
  public class xDontDestroy : xMonoBehaviour
  {
    protected override void Awake()
    {
      base.Awake();

      DontDestroyOnLoad(this);
    }
  }
}
