using System.Collections.Generic;
using UnityEngine;

namespace Velvero
{
	/// <summary>
	/// 로드된 Asset 공유 메모리 (URL 당 하나의 Info)
	/// xAssetLoader의 코루틴을 실행한다.
	/// </summary>
	public class xAssetManager : xMonoBehaviour
	{
		public static xAssetManager I;

		// 외부 Asset을 사용하지 않는다.
		public bool NotExernal;

		public class Info
		{
			public UnityEngine.Object Asset;
			public int Count;
		}

		Dictionary<string, Info> Infos = new Dictionary<string, Info>();

		protected override void Awake()
		{
			base.Awake();
			I = this;
		}

		public Info Get(string URL)
		{
			Info Value = null;
			Infos.TryGetValue(URL, out Value);
			return Value;
		}

		/// <summary>
		/// 이미 있으면 Asset을 덮어쓰지 않고 참조수만 증가한다.
		/// </summary>
		public Info Add(string URL, UnityEngine.Object Asset)
		{
			Info Value = Get(URL);
			if(Value == null)
			{
				Value = new Info();
				Value.Asset = Asset;
				Infos[URL] = Value;
			}
			Value.Count++;
			return Value;
		}

		public void Remove(string URL)
		{
			Info Value = Get(URL);
			if(Value != null && --Value.Count <= 0)
			{
				Infos.Remove(URL);
			}
		}
	}
}
