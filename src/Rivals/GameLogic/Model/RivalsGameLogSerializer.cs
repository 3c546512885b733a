/*
 * Loads the Rivals game log entry from a Unity text resource named by FILENAME. It switches the
 * shared Serializer to text format before parsing the asset's bytes.
 */
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Collections;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
  public static class RivalsGameLogSerializer
  {
    public static string LOCATION = Common.Filesystem.ProjectLocations.ProjectAssetPath + "/resources/gamelog/rivals/RivalsGameLog.txt";
    public static string FILENAME = "gamelog/rivals/RivalsGameLog";

    public static RivalsGameLogEntry LoadFromGame() {
      UnityEngine.TextAsset text = UnityEngine.Resources.Load<UnityEngine.TextAsset>(FILENAME);
      Serializer.CurrentFormat = Serializer.Format.text;
      return Serializer.Load<RivalsGameLogEntry>(text.bytes);
    }
  }
}
