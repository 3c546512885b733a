/*
 * Keeps an inspector-filled list of named sprites and returns the first sprite whose name matches
 * exactly, or null if none does. Start sets the static Instance.
 */
using UnityEngine;
using UnityGameBase;

namespace Cyrevio.Unity.Components
{
	public class ImageLoader : GameComponent<GameRoot> 
	{
		[SerializeField]
		private CyrevioImage[] imageList;

		public static ImageLoader Instance { get; private set;}

		void Start () 
		{
			Instance = this;
		}

		public Sprite GetSpriteByName (string name)
		{
			foreach (CyrevioImage ci in imageList)
			{
				if (ci.name == name)
				{
					return ci.imagePrefab;
				}
			}
		    return null;
		}

		[System.Serializable]
		struct CyrevioImage
		{
			public Sprite imagePrefab;
			public string name;
		}	
	}
}
