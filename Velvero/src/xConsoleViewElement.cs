/*
 * One console row showing an icon and a message for an xConsoleViewItem. A click puts the item's
 * stack trace into the detail text of the nearest parent xUnityConsole and copies it to the
 * clipboard. Reset keeps the icon square.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Velvero
{
    public class xConsoleViewElement : xUIElement<xConsoleViewItem>, IPointerClickHandler
    {
        public Image icon;
        public Text message;

        protected override void Reset()
        {
            base.Reset();
            if (icon != null)
            {
                AspectRatioFitter fitter = icon.GetComponent<AspectRatioFitter>();
                if (fitter == null)
                {
                    // The fitter is added only when missing, so repeated Reset calls reuse one
                    // fitter.
                    fitter = icon.gameObject.AddComponent<AspectRatioFitter>();
                }
                fitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                // FitInParent with ratio 1 keeps the icon square and as large as the parent
                // allows.
                fitter.aspectRatio = 1f;
            }
        }

        /// <summary>
        /// Each null check ends silently: with no node, no item, no console among the parents or no
        /// detailText, the click does nothing.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Node != null)
            {
                xConsoleViewItem Item = Node.Value;
                if (Item != null)
                {
                    xUnityConsole Console = GetComponentInParent<xUnityConsole>();
                    if (Console != null && Console.detailText != null)
                    {
                        Console.detailText.text = Item.stackTrace;
                        Console.detailText.ToClipboard();
                    }
                }
            }
        }
    }
}
