/*
 * Builds the UI roots once per process. Awake keeps only the first instance, using a static flag,
 * and adds the platform-specific loading container. The screens prefab is then added on the first
 * scene-loading event, or directly in Start when not in the default scene, and the screensLoaded
 * flag blocks any repeat.
 */
using UnityEngine;

namespace Common.Screens
{
    public class ScreensLoader : MonoBehaviour
    {
        bool screensLoaded;

        private static bool hasInstance = false;
        void Awake()
        {
            if (hasInstance)
            {
                // Destroys only this component, not its GameObject, so later copies of the object
                // stay in the scene without a loader.
                Destroy(this);
                return;
            }
            hasInstance = true;

            var containerPrefab = GameRoot.IsDesktop() ? "ui/LoadingScreenContainer_desktop" : "ui/LoadingScreenContainer_mobile";
            var screenContainer = Instantiate(Resources.Load(containerPrefab, typeof(GameObject))) as GameObject;
            screenContainer.transform.SetParent(transform);
        }

        void Start()
        {
            UnityGameBase.Game.Instance.sceneTransition.SceneIsLoading += OnSceneLoading;
            if (!SceneHelper.IsInDefaultScene)
                OnSceneLoading(null);
        }

        void OnSceneLoading(UnityGameBase.Core.NextScene scene)
        {
            if (!screensLoaded)
            {
                UnityGameBase.Game.Instance.sceneTransition.SceneHasChanged -= OnSceneLoading;
                screensLoaded = true;

                var screenPrefab = GameRoot.IsDesktop() ? "ui/Screens_desktop" : "ui/Screens_mobile";
                var screenContainer = Instantiate(Resources.Load(screenPrefab, typeof(GameObject))) as GameObject;
                screenContainer.transform.SetParent(transform);
            }
        }
    }
}
