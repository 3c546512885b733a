using UnityEngine;

namespace Common.IngameMenu.IngameOptions
{
	/// <summary>Switches a button's animator between its normal look and a highlight that draws the eye to it.</summary>
	[RequireComponent(typeof(Animator))]
	public class CyrevioButtonAnimationController : MonoBehaviour
	{
		public void ShowHighlight()
		{
			// The Animator needs a bool parameter named "highlight". ShowNormal clears the same
			// parameter.
			GetComponent<Animator>().SetBool("highlight", true);
		}

		public void ShowNormal()
		{
			GetComponent<Animator>().SetBool("highlight", false);
		}
	}
}
