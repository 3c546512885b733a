using System.Collections.Generic;
using UnityEngine;

namespace Common.Tutorials {
	/// <summary>
	/// An editor-created asset holding hint texts and a flag for the alternative icon position.
	/// </summary>
	[CreateAssetMenu(fileName = "TutorialHint", menuName = "Cyrevio/Tutorial/Hint")]
	public class TutorialHint : ScriptableObject {
		public bool useAlternativeIconPosition;
		public List<string> texts = new List<string>();
	}
}
