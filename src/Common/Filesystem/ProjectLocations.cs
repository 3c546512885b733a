// Where the project's asset folder lies: Unity's Application.dataPath, under which the loaders build their file paths.
namespace Common.Filesystem
{
    public static class ProjectLocations
    {
        public static string ProjectAssetPath
        {
            // Trailing '/' or '\' is trimmed, so callers add their own separator.
            get { return UnityEngine.Application.dataPath.TrimEnd('/', '\\'); }
        }
    }
}
