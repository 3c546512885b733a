namespace Bundles
{
    /// <summary>What Loader.LoadBundle hands back: the asset taken from the bundle, or the error that stopped it.</summary>
    public class AssetBundleLoadingResult<T> where T : UnityEngine.Object
    {
        public AssetBundleLoadingResult(string url, string assetBundleName)
        {
            Url = url;
            AssetBundleName = assetBundleName;
        }

        public string Url { get; private set; }

        /// <summary>The name of the asset in the bundle.</summary>
        public string AssetBundleName { get; private set; }

        /// <summary>
        /// Null when the bundle has no asset of that name and type, even without an error.
        /// </summary>
        public T LoadedAsset { get; set; }

        /// <summary>The download's error, e.g. "HTTP/1.1 404 Not Found" for an unknown bundle.</summary>
        public string Error { get; set; }

        public bool HasError
        {
            // An empty error string counts as success, just as null does.
            get { return !string.IsNullOrEmpty(Error); }
        }
    }
}
