/*
 * A console log list built on xInfiniteVScrollRect, with xConsoleViewElement rows showing
 * xConsoleViewItem data. Awake sets a cap of 1000 items before the base setup runs. Reset restyles
 * the rows and viewport that already exist, and can also be run from the context menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Velvero
{
    public class xConsoleView : xInfiniteVScrollRect<xConsoleViewElement, xConsoleViewItem>
    {
        [ContextMenu("Reset")]
        protected override void Reset()
        {
            base.Reset();
            GetComponent<RectTransform>().SetFullSize();

            if (content != null)
            {
                // Only rows already under content when Reset runs are changed. A row without an
                // icon, a message or a LayoutElement just skips that part.
                xConsoleViewElement[] elements = content.GetComponentsInChildren<xConsoleViewElement>();
                foreach (xConsoleViewElement Element in elements)
                {
                    if (Element.icon != null)
                        Element.icon.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

                    if (Element.message != null)
                        Element.message.rectTransform.SetRightAlign(0.98f);
                            
                    LayoutElement layout = Element.GetComponent<LayoutElement>();
                    if (layout != null)
                        layout.minHeight = 32f;
                }
            }

            if (viewport != null)
            {
                Image image = viewport.GetComponent<Image>();
                if (image != null)
                    image.color = new Color(0f, 0f, 0f, 0.5f);
            }
        }

        protected override void Awake()
        {
            // Set before base.Awake, so any use of it there already sees 1000.
            base.maxitemCount = 1000;
            base.Awake();
        }

        /// <summary>
        /// Empty override, so inserting an item adds nothing beyond what the base class does.
        /// </summary>
        protected override void OnInsertElement(xConsoleViewElement element, xConsoleViewItem item)
		{

        }
    }
}
