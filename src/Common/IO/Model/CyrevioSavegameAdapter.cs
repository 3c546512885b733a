/*
 * Wraps a CommonGameState so the savegame system can turn it into a string and back, using the
 * Thrift serializer in binary format.
 */
using Common.GameLogic.Model;
using Thrift.Utilities;
using UnityGameBase.Core.Savegame;

namespace Common.IO.Model
{
	public class CyrevioSavegameAdapter : SavegameBase
	{
		private const Serializer.Format SAVEGAME_FORMAT = Serializer.Format.binary;
		private CommonGameState gameState;

		public CyrevioSavegameAdapter()
		{
		}

		public CyrevioSavegameAdapter(CommonGameState gameState)
		{
			this.gameState = gameState;
		}

		public CommonGameState GameState { get { return this.gameState; } }

		public override string Serialize()
		{
			// The format is set on the static Serializer before each call, so whatever format
			// other code left there is not used.
			Serializer.CurrentFormat = SAVEGAME_FORMAT;

			return Serializer.SaveAsText(gameState);
		}

		public override void Deserialize(string savegame)
		{
			Serializer.CurrentFormat = SAVEGAME_FORMAT;

			// Replaces the held state, which stays null after the parameterless constructor until
			// this runs.
			gameState = Serializer.LoadAsText<CommonGameState>(savegame);
		}
	}
}
