using System;
using Bundles;
using UnityEngine;
using UnityGameBase;

namespace Common.AvatarSetup
{
	/// <summary>
	/// Handles the loading of the icon sprites for items from the Item's 3D model bundle
	/// </summary>
	public class ItemSpriteLoader : GameComponent<GameRoot>
	{
		/// <summary>
		/// Null until this component's Start has run.
		/// </summary>
		public static ItemSpriteLoader Instance { get; private set;}

		// Use this for initialization
		private void Start ()
		{
			ItemSpriteLoader.Instance = this;	
		}

		public void LoadSpriteForItem(Item item)
		{
			var splits = item.Url3Dmodel.Split('/');
			// The icon name is the last URL segment up to its first dot plus "_icon". For example,
			// "hats/cap_red.unity3d" gives "cap_red_icon".
			string assetName = splits[splits.Length - 1].Split(new char[] { '.' })[0] + "_icon";

			Loader.LoadBundle<Texture2D>(item.Url3Dmodel, assetName, delegate(AssetBundleLoadingResult<Texture2D> obj)
			{
				if (obj.HasError || obj.LoadedAsset == null)
				{
					Debug.LogError("Error while downloading image " + assetName);
				}
				else
				{
					item.SetSprite(Sprite.Create(obj.LoadedAsset, new Rect(Vector2.zero, new Vector2(obj.LoadedAsset.width, obj.LoadedAsset.height)), Vector2.zero));
				}
			});
		}
	}
}
