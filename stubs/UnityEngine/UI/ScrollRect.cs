// Part of the plain stand-in for the Unity engine: ScrollRect, moving its content inside the viewport by position and drag.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		RectTransform contentRect, viewportRect;
		bool dragging;
		Vector2 dragStartPointer;
		Vector3 dragStartContent;

		public RectTransform content { get => contentRect; set => contentRect = value; }
		public RectTransform viewport { get => viewportRect; set => viewportRect = value; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		/// <summary>
		/// This stub only writes to the scrollbars in LateUpdate; moving a scrollbar does not
		/// scroll the content, as it does in Unity.
		/// </summary>
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }

		/// <summary>0..1 per axis: (0,0) shows the content's bottom left, (1,1) its top right.</summary>
		public Vector2 normalizedPosition
		{
			get
			{
				if (!ScrollBounds.Get(this, out Bounds view, out Bounds c)) return Vector2.zero;
				return new Vector2(Norm(view, c, 0), Norm(view, c, 1));
			}
			set
			{
				if (!ScrollBounds.Get(this, out Bounds view, out Bounds c)) return;
				Vector3 d = Vector3.zero;
				d.x = view.min.x - value.x * (c.size.x - view.size.x) - c.min.x;
				d.y = view.min.y - value.y * (c.size.y - view.size.y) - c.min.y;
				contentRect.localPosition += d;
			}
		}
		static float Norm(Bounds view, Bounds c, int axis)
		{
			float hidden = axis == 0 ? c.size.x - view.size.x : c.size.y - view.size.y;
			float off = axis == 0 ? view.min.x - c.min.x : view.min.y - c.min.y;
			return hidden > 0.001f ? off / hidden : (off > 0.001f ? 1 : 0);
		}

		/// <summary>Pulls content that is off its limits back towards them, and updates the scrollbars.</summary>
		protected virtual void LateUpdate()
		{
			if (contentRect == null) return;
			if (!dragging)
			{
				Vector3 off = ScrollBounds.Offset(this, Vector3.zero);
				contentRect.localPosition += off * Mathf.Clamp01(Time.deltaTime / 0.1f);
			}
			if (!ScrollBounds.Get(this, out Bounds view, out Bounds c)) return;
			Vector2 n = normalizedPosition;
			if (horizontalScrollbar != null) { horizontalScrollbar.size = c.size.x > 0 ? view.size.x / c.size.x : 1; horizontalScrollbar.value = n.x; }
			if (verticalScrollbar != null) { verticalScrollbar.size = c.size.y > 0 ? view.size.y / c.size.y : 1; verticalScrollbar.value = n.y; }
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// Any pointer button starts a drag here; Unity's ScrollRect reacts only to the left
			// button.
			if (contentRect == null || eventData == null) return;
			dragging = true;
			dragStartPointer = eventData.position;
			dragStartContent = contentRect.localPosition;
		}

		/// <summary>Moves the content with the pointer on the scrolling axes, kept inside the viewport's limits.</summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			// Content is held inside its limits while dragged, like Unity's Clamped movement type,
			// rather than stretching past them as with Unity's default Elastic type.
			if (!dragging || contentRect == null) return;
			Vector2 delta = eventData.position - dragStartPointer;
			Vector3 target = dragStartContent + new Vector3(horizontal ? delta.x : 0, vertical ? delta.y : 0, 0);
			contentRect.localPosition += ScrollBounds.Offset(this, target - contentRect.localPosition) + (target - contentRect.localPosition);
		}

		public virtual void OnEndDrag(PointerEventData eventData) => dragging = false;
	}

	/// <summary>Bounds of viewport and content in the viewport's space, as ScrollRect measures them.</summary>
	internal static class ScrollBounds
	{
		internal static bool Get(ScrollRect s, out Bounds view, out Bounds content)
		{
			view = content = default;
			RectTransform vp = s.viewport != null ? s.viewport : s.transform as RectTransform, c = s.content;
			if (vp == null || c == null) return false;
			Rect vr = vp.rect, cr = c.rect;
			view = new Bounds(new Vector3(vr.x + vr.width / 2, vr.y + vr.height / 2, 0), new Vector3(vr.width, vr.height, 0));
			Vector3 a = vp.InverseTransformPoint(c.TransformPoint(new Vector3(cr.x, cr.y, 0)));
			Vector3 b = vp.InverseTransformPoint(c.TransformPoint(new Vector3(cr.x + cr.width, cr.y + cr.height, 0)));
			Vector3 min = new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), 0), max = new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), 0);
			Vector3 size = max - min, grow = new Vector3(Mathf.Max(0, view.size.x - size.x), Mathf.Max(0, view.size.y - size.y), 0);
			min -= Vector3.Scale(grow, new Vector3(c.pivot.x, c.pivot.y, 0));
			max += Vector3.Scale(grow, new Vector3(1 - c.pivot.x, 1 - c.pivot.y, 0));
			content = new Bounds((min + max) * 0.5f, max - min);
			return true;
		}

		/// <summary>How far the content, moved by delta, must go back to lie within the viewport's limits.</summary>
		internal static Vector3 Offset(ScrollRect s, Vector3 delta)
		{
			if (!Get(s, out Bounds view, out Bounds c)) return Vector3.zero;
			Vector3 off = Vector3.zero, min = c.min + delta, max = c.max + delta;
			if (s.horizontal)
			{
				if (min.x > view.min.x + 0.001f) off.x = view.min.x - min.x;
				else if (max.x < view.max.x - 0.001f) off.x = view.max.x - max.x;
			}
			if (s.vertical)
			{
				if (max.y < view.max.y - 0.001f) off.y = view.max.y - max.y;
				else if (min.y > view.min.y + 0.001f) off.y = view.min.y - min.y;
			}
			return off;
		}
	}
}
