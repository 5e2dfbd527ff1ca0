/*
 * Pans a camera by dragging the pointer over the ground, unless the pointer is over something else
 * the GUI camera sees. On press it records the pointer, this object's position, the ground point
 * under the screen centre and the drag camera's offset from that point. While the button is held,
 * OnDrag moves this object opposite to the pointer's world movement. It then puts the drag camera
 * back at the same offset from the new ground point under the centre.
 */
using UnityEngine;

namespace Velvero
{
  public class xDragCamera : xMonoBehaviour
  {
    public Camera DragCamera;
    public Camera GUICamera;
    public LayerMask GroundLayerMask;

    public Vector3 ViewCenter { get; set; }
    public Vector3 CameraTargetPos { get; set; }

    private Vector3 StartDragPos = Vector3.zero;
    private Vector3 CurrentDragPos = Vector3.zero;
    private Vector3 CameraPos = Vector3.zero;
    private Vector3 StartDragDistance = Vector3.zero;

    private void Start()
    {
      if (DragCamera == null)
      {
        DragCamera = Camera.main;
      }

      if (GUICamera == null)
      {
        GUICamera = Camera.main;
      }

      CameraTargetPos = Vector3.zero;
      // Fixed at Start from the screen size, e.g. (960, 540, 0) for 1920x1080; a later resize does
      // not change it.
      ViewCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
    }

    private void Update()
    {
      if (HitTestGUI() == true)
      {
        return;
      }

      if (Input.GetMouseButtonDown(0) == true)
      {
        StartDragPos = Input.mousePosition;
        CameraPos = transform.position;

        RaycastHit HitInfo;
        if (Physics.Raycast(DragCamera.ScreenPointToRay(ViewCenter), out HitInfo, Mathf.Infinity, (int)GroundLayerMask) == true)
        {
          CameraTargetPos = HitInfo.point;
          // Kept for the whole drag so the camera's height and angle to the ground stay as they
          // were at press.
          StartDragDistance = DragCamera.transform.position - HitInfo.point;
        }
      }

      if (Input.GetMouseButton(0) == true)
      {
        CurrentDragPos = Input.mousePosition;
        OnDrag();
      }
    }

    private void OnDrag()
    {
      // Both pointer positions get a depth equal to the object's height at press, so
      // ScreenToWorldPoint puts them on one plane at that distance. In a perspective view a depth
      // of zero would map both to the camera's own position.
      CurrentDragPos.z = StartDragPos.z = CameraPos.y;

      Vector3 WorldPos = DragCamera.ScreenToWorldPoint(CurrentDragPos) - DragCamera.ScreenToWorldPoint(StartDragPos);
      // Negated so the ground follows the pointer: dragging right moves the camera left.
      WorldPos *= -1;

      transform.position = CameraPos + WorldPos;

      RaycastHit HitInfo;
      // If the ray misses the ground, the drag camera stays put and CameraTargetPos keeps its last
      // value.
      if (Physics.Raycast(DragCamera.ScreenPointToRay(ViewCenter), out HitInfo, Mathf.Infinity, (int)GroundLayerMask) == true)
      {
        CameraTargetPos = HitInfo.point;
        DragCamera.transform.position = CameraTargetPos + StartDragDistance;
      }
    }

    /// <summary>
    /// True when the pointer is over anything on the GUI camera's culling mask but the ground, which
    /// it also sees when it falls back to the main camera; this can be overridden for other UI systems.
    /// </summary>
    protected virtual bool HitTestGUI()
    {
      RaycastHit Hit;
      if (GUICamera != null)
      {
        // Ground layers are masked out, so a press on the ground starts a drag while any other
        // collider on the camera's layers blocks it.
        if (Physics.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out Hit, Mathf.Infinity, GUICamera.cullingMask & ~(int)GroundLayerMask) == true)
        {
          return true;
        }
      }
      return false;
    }
  }
}
