/*
 * Holds the build's version name, build ID and numeric build code. VersionString joins the name
 * and ID and, outside production, appends the environment name from CommandLineController. The
 * Amazon, Google Play and iOS codes all return the same buildCode.
 */
using Common.Unity.Utilities;

namespace Common
{
  public static class Versioning
  {
    public const string BUILD_STRING_KEY = "gitVersionNumber";

    private static string versionName = "1.4.1";
    private static string buildID = "64228fac2";
    private static int buildCode = 16;
    
    public static string VersionString()
    {
      var envString = string.Empty;
      if (!CommandLineController.Instance.IsProductionEnvironment)
      {
        envString = CommandLineController.Instance.Environment.ToString();
      }
      // The result is name, "-", ID, a space and the environment, so in production it ends with a
      // trailing space.
      return string.Format("{0}-{1} {2}", VersionName, BuildID, envString);
    }


    public static string BuildID { get { return buildID; } }
    public static string VersionName { get { return versionName; } }

    public static int AmazonVersionCode { get { return buildCode; } }
    public static int GooglePlayVersionCode { get { return buildCode; } }
    public static string IOSBuildCode { get { return buildCode.ToString(); } }
    
  }
}
