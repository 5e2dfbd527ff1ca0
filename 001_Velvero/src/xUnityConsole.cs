using UnityEngine;
using UnityEngine.UI;

namespace Velvero
{
    /// <summary>
    /// Parent of the console rows: a clicked xConsoleViewElement shows its stack trace in
    /// detailText.
    /// </summary>
    public class xUnityConsole : xMonoBehaviour
    {
        public Text detailText;
    }
}
