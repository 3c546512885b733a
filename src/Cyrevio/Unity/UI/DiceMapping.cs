/*
 * A ScriptableObject asset holding one sprite list per die, looked up by die index and then face
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.Unity.UI
{
    [CreateAssetMenu(menuName = "Cyrevio/Dice Sprite Mapping")]
    [System.Serializable]
	public class DiceMapping : ScriptableObject
	{
        [System.Serializable]
        private class ImageListWrapper
        {
            public List<Sprite> imageList = new List<Sprite>();
        }

        [Tooltip("Element0 = White Dice\n" +
            "Element1 = White Dice which gets tinted\n" +
            "Element2 = CaK EventDice\n" +
            "Order of CaK EventDice\n" +
            "0= Science\n1=Politic\n2=Trade\n3-5=BarBarian")]
		[SerializeField] private List<ImageListWrapper> diceValueSprites = new List<ImageListWrapper>();
		
		public Sprite GetSprite(int dice, int diceTextureIndex)
		{
			// Indices past the end of either list return null instead of throwing; for example,
			// face index 6 on a six-sprite list gives null.
			if (dice >= diceValueSprites.Count || diceTextureIndex >= diceValueSprites[dice].imageList.Count)
			{
				return null;
			}

			return diceValueSprites[dice].imageList[diceTextureIndex];
		}
	}
}
