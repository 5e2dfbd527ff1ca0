/*
 * OnLoad puts Asset, cast to Texture2D, onto a Material, using the Renderer's material when none
 * is assigned. It sets mainTexture when PropertyNames is null, otherwise each named property, then
 * calls the base OnLoad. Without any Material it returns before the base OnLoad.
 */
using UnityEngine;

#region Velvero
namespace Velvero {
	public class xMaterialTextureLoader : xTextureLoader {

        //#fields
		public Material Material;
		public string[] PropertyNames;
		
        //#overiddable methods
        //======================================
		protected override void OnLoad() {
            //get.
			if (Material == null)
			{
				Renderer renderer = GetComponent<Renderer>();
				if(renderer != null)
					Material = renderer.material;
			}

            //exception.
			if(Material == null) 
				return;
			
            //set.
			if (PropertyNames == null)
				Material.mainTexture = Asset as Texture2D;
			else
			{
				foreach(var name in PropertyNames)
					Material.SetTexture(name, Asset as Texture2D);
			}
			
            //base.
            base.OnLoad();
		}
	}
}
#endregion
