/*
 * Names one remote controller under an xRemoteService, taking its namespace from the service, and
 * its secret level too when its own is 0. When no service is assigned, Awake searches under the
 * root object and quits the application if none is found.
 */
using UnityEngine;

namespace Velvero
{
  public sealed class xRemoteController : xMonoBehaviour
  {
    [xMultiLineText]
    [Tooltip("원격지 컨트롤러")]
    public string Desc;

    public xRemoteService Service;
    public string _Name;
    [xConstIntEnum(typeof(xSecretLevel),true)]
    public int _SecretLevel;
    public string Namespace { get { return Service.Namespace; } }
    public string Name
    {
      get { return _Name; }
      // Also renames the game object to the new name.
      set { _Name = name = value; }
    }
    public int SecretLevel
    {
      get
      {
        // Zero means the service's level is used; any other value overrides it.
        if (_SecretLevel == 0)
        {
          return Service.SecretLevel;
        }
        return _SecretLevel;
      }
      set { _SecretLevel = value; }
    }

    private void Reset()
    {
    }

    protected override void Awake()
    {
      base.Awake();
      if (Service == null)
      {
        Service = transform.root.GetComponentInChildren<xRemoteService>();

        if (Service == null)
        {
          Error("Service==null");
          Application.Quit();
          return;
        }
      }
    }
  }
}
