/*
 * Cycles through groups of GameObjects on each button click, activating only the group at the new
 * index. The index starts at zero and advances before it is applied, so with three groups the
 * clicks show groups 1, 2, 0.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
	public class ButtonSwitchTroughGameObjects : MonoBehaviour
	{
		[SerializeField]
		private GameObjectArray[] gameObjectsToEnable;
		[SerializeField]
		private UnityGameBase.Core.XUI.Button button;

		private int idx;

		private void Start()
		{
			button.onClick.AddListener(OnButtonClick);
		}

		private void OnButtonClick()
		{
			idx++;
			if (idx >= gameObjectsToEnable.Length) idx = 0;

			for (var i = 0; i < gameObjectsToEnable.Length; i++)
			{
				foreach (var go in gameObjectsToEnable[i].gameObjects)
				{
					go.SetActive(i == idx);
				}
			}
		}
	}

	[System.Serializable]
	public class GameObjectArray
	{
		public GameObject[] gameObjects;
	}
}
