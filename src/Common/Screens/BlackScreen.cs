/*
 * Declares a screen type that adds no members or behaviour to BaseScreen.
 */
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
	public class BlackScreen : BaseScreen
	{
	
	}
}
