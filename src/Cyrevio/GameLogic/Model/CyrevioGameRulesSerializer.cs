/*
 * Loads the Cyrevio game rules at run time from a Unity resource text asset and decodes its bytes
 * with the Thrift serializer in binary format. The two path constants give file locations under
 * the project asset path, but LoadFromGame uses only RuntimeFileName.
 */
using Common.Filesystem;
using System.Linq;
using Thrift.Utilities;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Resources = UnityEngine.Resources;
using TextAsset = UnityEngine.TextAsset;

namespace Cyrevio.GameLogic.Model
{
    public static class CyrevioGameRulesSerializer
    {
        public static string RuntimeLocation = ProjectLocations.ProjectAssetPath + "/resources/rules/cyrevio/CyrevioGameRules.txt";

        public static string EditorLocation = ProjectLocations.ProjectAssetPath + "/rules/cyrevio/CyrevioGameRules.txt";

        /// <summary>
        /// Resource name without extension, relative to a Resources folder, as Resources.Load
        /// expects.
        /// </summary>
        public static string RuntimeFileName = "rules/cyrevio/CyrevioGameRules";

        public static CyrevioGameRules LoadFromGame()
        {
            Debug.Log("Will load cyrevio game rules for game from resources: " + RuntimeFileName);
            TextAsset textAsset = Resources.Load<TextAsset>(RuntimeFileName);
            // The serializer's format is set right before loading so that the asset bytes are read
            // as binary.
            Serializer.CurrentFormat = Serializer.Format.binary;
            return Serializer.Load<CyrevioGameRules>(textAsset.bytes);
        }
    }

}
