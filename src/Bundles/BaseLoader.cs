/*
 * Maps the running platform to the name of the folder its asset bundles are kept under.
 */
using UnityEngine;

namespace Bundles
{
    /// <summary>The asset bundles are built once for each platform, each set in its own folder.</summary>
    public class BaseLoader
    {
        public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.OSXPlayer:
                // The macOS editor loads the same bundles as the macOS player.
                case RuntimePlatform.OSXEditor:
                    return "OSX";
                // All three Windows Store player architectures share one folder.
                case RuntimePlatform.WSAPlayerX86:
                case RuntimePlatform.WSAPlayerX64:
                case RuntimePlatform.WSAPlayerARM:
                    return "WSA";
                // Any platform not listed, such as the Windows player or editor, falls back to the
                // Windows folder.
                default:
                    return "Windows";
            }
        }
    }
}
