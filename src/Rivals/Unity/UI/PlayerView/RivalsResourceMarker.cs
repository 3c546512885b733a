/*
 * Shows one resource count as text; the attribute field tells the owning panel which principality
 * attribute to read into it.
 */
using Rivals.GameLogic.Model;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity.UI.PlayerView
{
	public class RivalsResourceMarker : MonoBehaviour
	{
		public RivalsCardAttribute attribute;

		[SerializeField] private LocalizedTextComponent lblValue;

		public void UpdateValue(int value)
		{
			lblValue.text = value.ToString();
		}
	}
}
