using UnityEngine;

namespace Velvero
{
	/// <summary>
	/// 네트워크 이미지 로드 (Asset = Texture2D)
	/// </summary>
	public class xTextureLoader : xAssetLoader
	{
		protected override void OnLoadAsset(WWW www)
		{
			if(UseAssetBundle)
			{
				base.OnLoadAsset(www);
				return;
			}
			Asset = www.texture;
		}
	}
}
