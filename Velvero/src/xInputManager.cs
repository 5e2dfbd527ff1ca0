using UnityEngine;

namespace Velvero
{
  public class xInputManager : xMonoBehaviour
  {
    public static xInputManager I;
    public GameObject BlockObject;

    [xReadOnly]
    public bool _Active = true;
    public bool Active
    {
      get { return _Active; }
      set 
      { 
        // The flag is stored before the blocker is toggled, so the setter still works with no
        // BlockObject.
        _Active = value;
        if (BlockObject != null)
        {
          BlockObject.gameObject.SetActive(!value);
        }
      }
    }

    protected override void Awake()
    {
      base.Awake();

      if (I == null)
      {
        I = this;
      }

      if(BlockObject == null)
      {
        Error(xUnityTag.FontColor("BlockObject==null", xHTMLColor.Red));
        return;
      }

      var Component = BlockObject.GetComponent<xDontDestroy>();
      if(Component == null)
      {
        Error(xUnityTag.FontColor("BlockObject.GetComponent<xDontDestroy>()==null", xHTMLColor.Red));
      }
    }
  }
}
