using System;
using Bundles;
using UnityEngine;
using UnityGameBase;

namespace GameHub.Handlers
{
	/// <summary>
	/// Loads the picture behind a url (a promotion's) from its bundle, as ItemSpriteLoader does for the items' icons.
	/// </summary>
	public class SpriteLoader : GameComponent<GameRoot>
	{
		/// <summary>
		/// Set in Awake, so the last SpriteLoader to wake is the one used.
		/// </summary>
		public static SpriteLoader Instance { get; private set; }

		private void Awake()
		{
			SpriteLoader.Instance = this;
		}

		/// <summary>Calls onLoaded with the sprite, or with null when the bundle could not be loaded.</summary>
		public void LoadSpriteForItem(string url, Action<Sprite> onLoaded)
		{
			// The asset name is the last path segment up to its first dot. For example,
			// "a/b/promo_x.png" gives "promo_x".
			var splits = url.Split('/');
			string assetName = splits[splits.Length - 1].Split(new char[] { '.' })[0];

			Loader.LoadBundle<Texture2D>(url, assetName, delegate(AssetBundleLoadingResult<Texture2D> obj)
			{
				if (obj.HasError || obj.LoadedAsset == null)
				{
					Debug.LogError("Error while downloading image " + assetName);
					onLoaded(null);
				}
				else
				{
					// The sprite covers the whole texture, with its pivot at the bottom-left
					// corner.
					onLoaded(Sprite.Create(obj.LoadedAsset, new Rect(Vector2.zero, new Vector2(obj.LoadedAsset.width, obj.LoadedAsset.height)), Vector2.zero));
				}
			});
		}
	}
}
