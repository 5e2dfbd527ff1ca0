using System;
using UnityEngine;

namespace Velvero
{
    /// <summary>
    /// Copies each From[i] value into To[i] by index. Execute does nothing if either array is null
    /// or their lengths differ.
    /// </summary>
    [Serializable]
	public class xUnityCopyValues : xMonoBehaviour
	{
		public xUnityValueInfo[] From;
		public xUnityValueInfo[] To;

		public void Execute()
		{
            if (From == null || To == null)
                return;
            if (From.Length != To.Length)
                return;

			for (int i = 0; i < To.Length; i++)
                To[i].Value = From[i].Value;
		}
	}
}
