// Part of the plain stand-in for the Unity engine: Graphic, Image, Text, Mask and the selectables.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color graphicColor = Color.white;

		public virtual Color color { get => graphicColor; set => graphicColor = value; }
		public RectTransform rectTransform => transform as RectTransform;

		/// <summary>In Unity this fades the CanvasRenderer's tint, which nothing here draws; color itself is left as it is.</summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
	}

	public class Image : Graphic
	{
		public enum Type { Sliced = 1 }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
	}

	public class Text : Graphic
	{
		string value = "";
		public virtual string text { get => value; set => this.value = value; }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}

	public class Mask : UIBehaviour { }

	/// <summary>Nothing here moves the selection between selectables, so a navigation holds no setting.</summary>
	public struct Navigation
	{
		public static Navigation defaultNavigation => new Navigation();
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition { None = 0 }
		public Navigation navigation { get; set; } = Navigation.defaultNavigation;
		public Transition transition { get; set; }
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		/// <summary>A click calls the onClick listeners in order, when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
		}
	}

	public class Scrollbar : Selectable
	{
		public enum Direction { LeftToRight = 0, TopToBottom = 3 }
		float v, s = 0.2f;
		public RectTransform handleRect { get; set; }
		public float value { get => v; set => v = Mathf.Clamp01(value); }
		public float size { get => s; set => s = Mathf.Clamp01(value); }
		/// <summary>The handle is not drawn here, so its direction changes nothing.</summary>
		public void SetDirection(Direction direction, bool includeRectLayouts) { }
	}
}
