/*
 * Base for list item UI that binds one linked-list item to the element's public Text and Image
 * fields. Reset stores child Text and Image components in fields named after the child objects.
 * SeItem copies each item field whose name matches a Text or Image field, ignoring case, into that
 * component's text or sprite, then names the game object after the item.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Velvero
{
  [RequireComponent(typeof(LayoutElement))]
  public abstract class xUIElement<ITEM> : xMonoBehaviour
  {
    public int prefabIndex { get; private set; }
    public LinkedListNode<ITEM> Node { get; private set; }
    public RectTransform rectTransform { get; private set; }

    /// <summary>
    /// Editor Reset: each child Text or Image is stored through SetValue under the child object's
    /// name, so a child "Title" goes to a field Title.
    /// </summary>
    protected virtual void Reset()
    {
      foreach (Text Text in GetComponentsInChildren<Text>())
      {
        SetValue(Text.name, Text);
      }
      foreach (Image Image in GetComponentsInChildren<Image>())
      {
        SetValue(Image.name, Image);
      }

      rectTransform = GetComponent<RectTransform>();
    }

    protected override void Awake()
    {
      rectTransform = GetComponent<RectTransform>();
      base.Awake();
    }

    public void SeItem(LinkedListNode<ITEM> node, int prefabIndex)
    {
      Node = node;
      this.prefabIndex = prefabIndex;

      var item = node.Value;

      var elementFields = xObject.GetFields(GetType(), typeof(xUIElement<ITEM>), BindingFlags.Public | BindingFlags.Instance);
      var itemFields = xObject.GetFields(item.GetType(), null, BindingFlags.Public | BindingFlags.Instance);
      for (int i = 0; i < elementFields.Count; i++)
      {
        var element = elementFields[i].GetValue(this);

        string field = string.Empty;
        if (elementFields[i].FieldType == typeof(Text))
          field = "text";
        else if (elementFields[i].FieldType == typeof(Image))
          field = "sprite";

        if (string.IsNullOrEmpty(field) == false)
        {
          for (int j = 0; j < itemFields.Count; j++)
          {
            // Example: an element field "title" of type Text and an item field "Title" holding
            // "Sword" give title.text = "Sword"; a null item value is skipped and the search goes
            // on.
            if (elementFields[i].Name.Equals(itemFields[j].Name, System.StringComparison.OrdinalIgnoreCase))
            {
              var value = itemFields[j].GetValue(item);
              if (value != null)
              {
                xObject.SetValue(element, field, value);
                break;
              }
            }
          }
        }
      }
      // Named after the item's "name" member, falling back to "item 3" when prefabIndex is 3.
      name = xConvert.ToString(xObject.GetValue(node.Value, "name"), string.Format("item {0}", prefabIndex));
    }

    public bool InScreenRect(Vector2 screenPos)
    {
      return xRectTransform.InScreenRect(rectTransform, screenPos);
    }
  }
}
