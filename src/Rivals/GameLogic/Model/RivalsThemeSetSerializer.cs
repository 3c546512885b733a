/*
 * Loads the bundled theme set definitions as a Unity text resource and decodes its bytes with the
 * Thrift serializer in binary format.
 */
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Rivals.GameLogic.Model
{
	public class RivalsThemeSetSerializer
	{
		public static string RuntimeLocation = Common.Filesystem.ProjectLocations.ProjectAssetPath + "/resources/rules/rivals/RivalsThemeSetDefinitions.txt";
		public static string EditorLocation = Common.Filesystem.ProjectLocations.ProjectAssetPath + "/rules/rivals/RivalsThemeSetDefinitions.txt";
		/// <summary>
		/// A Resources path without a file extension, as Resources.Load expects.
		/// </summary>
		public static string GameLocation = "rules/rivals/RivalsThemeSetDefinitions";

		public static RivalsThemeSetDefinition LoadFromGame()
		{
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(GameLocation);
			// A missing resource yields null instead of an exception.
			if (textAsset == null)
				return null;
			// Sets the serializer's shared format, which stays binary for later calls.
			Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
			return Thrift.Utilities.Serializer.Load<RivalsThemeSetDefinition>(textAsset.bytes);
		}
	}
}
