/*
 * Declares an empty Unity game component type that adds no members or behaviour.
 */
using Cyrevio.GamePieceManagement;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using UnityEngine;
using UnityGameBase;

namespace Cyrevio.Unity.Components
{
	public class HexFaceGameComponent:GameComponent<GameRoot>
	{
	}//end class
}//end namespace
