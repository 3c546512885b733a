/*
 * Declares the cancel-build button, with all behaviour inherited from its base class.
 */
namespace Cyrevio.Unity.UI.Buttons {
	using UnityEngine;

	public class CyrevioCancelBuildButton : CyrevioButtonWithActionBase<CyrevioCancelBuildButton> {
	}

}
