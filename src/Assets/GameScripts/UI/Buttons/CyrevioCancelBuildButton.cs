namespace Cyrevio.Unity.UI.Buttons {
	using Cyrevio.Unity.Controllers;
	using Cyrevio.Unity.GUI;
	using UnityEngine;

	public class CyrevioCancelBuildButton : CyrevioButtonWithActionBase<CyrevioCancelBuildButton> {
	}

}
