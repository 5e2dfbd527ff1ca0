// Part of the plain stand-in for the Unity engine: layout groups, layout elements and size fitters, laid out once a frame after LateUpdate.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		/// <summary>
		/// Only the minimum sizes exist in this stub. Unity's LayoutElement also has preferred and
		/// flexible sizes, which its layout groups use.
		/// </summary>
		public virtual float minWidth { get; set; } = -1;
		public virtual float minHeight { get; set; } = -1;
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		internal Vector2 minSize;
		internal abstract void Layout();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
		internal abstract int Axis { get; }

		static float Min(RectTransform rt, int axis)
		{
			var le = rt.m_GameObject.GetComponent<LayoutElement>();
			float v = le != null && le.enabled ? (axis == 0 ? le.minWidth : le.minHeight) : -1;
			var g = rt.m_GameObject.GetComponent<LayoutGroup>();
			if (v < 0 && g != null && g.enabled) v = axis == 0 ? g.minSize.x : g.minSize.y;
			return v < 0 ? 0 : v;
		}

		/// <summary>Sizes and places the active children from the top left, in sibling order.</summary>
		internal override void Layout()
		{
			// Children get their minimum size plus an equal share of any leftover space on
			// force-expanded axes. Unity's groups also weigh preferred and flexible sizes and
			// childAlignment, which this stub ignores.
			var rt = (RectTransform)transform;
			var kids = rt.children.Where(c => c.m_GameObject.active && c is RectTransform).Cast<RectTransform>().ToList();
			int main = Axis, cross = 1 - Axis;
			float[] pad = { padding.left + padding.right, padding.top + padding.bottom };
			float mainSum = pad[main] + spacing * System.Math.Max(0, kids.Count - 1), crossMax = 0;
			foreach (var k in kids) { mainSum += Min(k, main); crossMax = System.Math.Max(crossMax, Min(k, cross)); }
			minSize = main == 0 ? new Vector2(mainSum, crossMax + pad[1]) : new Vector2(crossMax + pad[0], mainSum);

			var fitter = rt.m_GameObject.GetComponent<ContentSizeFitter>();
			if (fitter != null && fitter.enabled) fitter.Fit(rt, minSize);

			Rect r = rt.rect;
			float[] size = { r.width, r.height };
			bool[] expand = { childForceExpandWidth, childForceExpandHeight };
			float extra = expand[main] && kids.Count > 0 ? System.Math.Max(0, size[main] - mainSum) / kids.Count : 0;
			float pos = main == 0 ? padding.left : padding.top;
			foreach (var k in kids)
			{
				float[] s = new float[2];
				s[main] = Min(k, main) + extra;
				s[cross] = expand[cross] ? size[cross] - pad[cross] : Min(k, cross);
				float[] at = new float[2];
				at[main] = pos;
				at[cross] = cross == 0 ? padding.left : padding.top;
				Place(rt, k, at[0], at[1], s[0], s[1]);
				pos += s[main] + spacing;
			}
		}

		/// <summary>Puts a child with its top-left corner at (x, y) below the parent's top-left corner.</summary>
		static void Place(RectTransform parent, RectTransform child, float x, float y, float w, float h)
		{
			Rect pr = parent.rect;
			child.anchorMin = child.anchorMax = new Vector2(0, 1);
			child.sizeDelta = new Vector2(w, h);
			child.localPosition = new Vector3(pr.x + x + child.pivot.x * w, pr.y + pr.height - y - (1 - child.pivot.y) * h, child.localPosition.z);
		}
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override int Axis => 1; }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override int Axis => 0; }

	public class ContentSizeFitter : UIBehaviour
	{
		/// <summary>
		/// Unity's FitMode also has PreferredSize, which this stub lacks.
		/// </summary>
		public enum FitMode { Unconstrained = 0, MinSize = 1 }
		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }

		/// <summary>Sets the rect's size to the layout's minimum on the fitted axes.</summary>
		internal void Fit(RectTransform rt, Vector2 min)
		{
			Vector2 parent = rt.parentT is RectTransform p ? p.rect.size : Vector2.zero;
			Vector2 sd = rt.sizeDelta;
			if (horizontalFit != FitMode.Unconstrained) sd.x = min.x - (rt.anchorMax.x - rt.anchorMin.x) * parent.x;
			if (verticalFit != FitMode.Unconstrained) sd.y = min.y - (rt.anchorMax.y - rt.anchorMin.y) * parent.y;
			rt.sizeDelta = sd;
		}
	}

	/// <summary>
	/// Only holds its settings. Unlike Unity's, this stub never resizes its rect to aspectRatio,
	/// and FitInParent is the only AspectMode defined.
	/// </summary>
	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode { FitInParent = 3 }
		public AspectMode aspectMode { get; set; }
		public float aspectRatio { get; set; } = 1;
	}

	/// <summary>The layout pass: groups deepest first, then the scroll rects' scrollbars.</summary>
	internal static class LayoutPass
	{
		static int Depth(Transform t) { int d = 0; for (; t.parentT != null; t = t.parentT) d++; return d; }

		internal static void Run()
		{
			var groups = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<LayoutGroup>()
				.Where(l => l.enabled && l.transform is RectTransform).OrderByDescending(l => Depth(l.transform)).ToList();
			foreach (var g in groups) g.Layout();
		}
	}
}
