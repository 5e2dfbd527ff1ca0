/*
 * Sends an "OnClick" message to this object's components when the left button goes down over its
 * own collider, while the shared input manager is active.
 */
using UnityEngine;

namespace Velvero
{
  [System.Serializable]
  public class xActionTrigger : xMonoBehaviour
  {
    public void Start()
    {
      if (Camera == null)
      {
        Camera = Camera.main;
      }
    }

    public void Update()
    {
      if (xInputManager.I.Active == false)
      {
        return;
      }

      RaycastHit hitInfo;
      // Only the layers this camera renders are tested, at any distance, so a nearer collider in
      // front blocks the click.
      bool isHit = Physics.Raycast(Camera.ScreenPointToRay(Input.mousePosition), out hitInfo, Mathf.Infinity, Camera.cullingMask);

      if(Input.GetMouseButtonDown(0) == true)
      {
        if (isHit)
        {
          if(hitInfo.collider.gameObject == gameObject)
          {
            SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
          }
        }
      }
    }

    public Camera Camera;
  }
}
