/*
 * Inspector-assigned references to the event overlay's animator, two labels and three images, read
 * by IngameEventOverlayScreen.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class IngameEventOverlayReferences : MonoBehaviour
	{
		public Animator animator;
		public LocalizedTextComponent text1;
		public LocalizedTextComponent text2;
		public Image bgImage;
		public Image bannerImage;
		public Image iconImage;
	}
}
