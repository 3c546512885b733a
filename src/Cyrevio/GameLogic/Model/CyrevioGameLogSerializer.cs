/*
 * Loads the game log from a bundled Unity text resource and parses it into a CyrevioGameLogEntry
 * with the Thrift serializer in text format.
 */
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model {
    public static class CyrevioGameLogSerializer {
        public static string LOCATION = Common.Filesystem.ProjectLocations.ProjectAssetPath + "/resources/gamelog/cyrevio/CyrevioGameLog.txt";
        public static string FILENAME = "gamelog/cyrevio/CyrevioGameLog";

        public static CyrevioGameLogEntry LoadFromGame() {
            UnityEngine.TextAsset gameStateAsset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(FILENAME);
            // CurrentFormat is a static setting on Serializer, so it is set before every load
            // instead of relying on an earlier caller.
            Serializer.CurrentFormat = Serializer.Format.text;
            return Serializer.Load<CyrevioGameLogEntry>(gameStateAsset.bytes);
        }
    }
}
