/*
 * Shows and hides views by moving them and setting them active, tracking the shown ones in a
 * static list shared by all instances. Each view records its start position and hides itself in
 * Awake. Showing moves a view to the world origin and hiding moves it back. ShowOnly hides every
 * listed view before showing this one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velvero
{
  [System.Obsolete("더 이상 사용하지 않는다. xDialog를 사용할 것")]
  public class xUIView : xMonoBehaviour
  {
    public static xUIView I;
    public List<xUIView> Children = new List<xUIView>();
    public static List<xUIView> ShowViews = new List<xUIView>();

    private Vector3 StartPos = Vector3.zero;

    protected override void Awake()
    {
      base.Awake();

      if (I == null)
      {
        I = this;
      }

      StartPos = transform.position;
      // Starting hidden also deactivates the object right after Awake.
      Visible = false;
    }

    public bool Visible
    {
      get { return ShowViews.Contains(this); }
      set
      {
        if (value == true)
        {
          // Show
          transform.position = Vector3.zero;
          if (ShowViews.Contains(this) == false)
          {
            ShowViews.Add(this);
          }
        }
        else
        {
          // Hide
          transform.position = StartPos;
          if (ShowViews.Contains(this) == true)
          {
            ShowViews.Remove(this);
          }
        }
        gameObject.SetActive(value);
      }
    }

    public void ShowOnly()
    {
      // Copied first because setting Visible to false removes views from ShowViews during the
      // loop.
      xUIView[] Views = ShowViews.ToArray();

      for (int i = 0; i < Views.Length; i++)
      {
        if (Views[i] != null)
        {
          Views[i].Visible = false;
        }
      }

      Visible = true;
    }

    public void Attach(xUIView Parent)
    {
      transform.parent = Parent.transform;
    }

    public void Detach()
    {
      transform.parent = null;
    }
  }
}
