/*
 * Loads the card definitions that ship with the game from a Unity TextAsset and parses them with
 * Serializer.LoadAsText, returning null after logging an error when the asset is not found.
 */
using System;
using UnityEngine;
using Common.Filesystem;
using Thrift.Utilities;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model
{
	public static class RivalsCardDefinitionsSerializer
	{
		public static string EditorLocation = ProjectLocations.ProjectAssetPath + "/rules/rivals/RivalsCardDefinitions.txt";
		public static string RuntimeLocation = ProjectLocations.ProjectAssetPath + "/resources/rules/rivals/RivalsCardDefinitions.txt";
		public static string GameLocation = "rules/rivals/RivalsCardDefinitions";
		

		public static RivalsCardDefinitions LoadFromGame()
		{
			UnityEngine.Object temp = Resources.Load( GameLocation, typeof(TextAsset));
			if (temp == null)
			{
				UnityEngine.Debug.LogError(">> Can't find card definition.");
				return null;
			}
			// CurrentFormat is a static setting, so it stays binary for other Serializer callers
			// after this returns.
			Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
			return Serializer.LoadAsText<RivalsCardDefinitions>((temp as TextAsset).text);
		}
	}
}
