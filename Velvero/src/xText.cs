/*
 * Extension copying a UI Text's string to the clipboard.
 */
using UnityEngine.UI;

namespace Velvero
{
    public static class xText
    {
        public static void ToClipboard(this Text Text)
        {
            xUnityClipboard.Set(Text.text);
        }
    }
}
