// Replacement for the UnityGameBase framework (stubs/UnityGameBase): loading a scene with a fade and a loading
// screen, telling the game when it starts and when the new scene is there.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameBase.Core.Animation;

namespace UnityGameBase.Core
{
    /// <summary>The scene a transition goes to.</summary>
    public class NextScene
    {
        public NextScene(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Goes from one scene to the next: fades out, lets the loading screen animate in, loads the scene, tells
    /// SceneHasChanged, lets the loading screen animate out and fades in.
    /// </summary>
    public class SceneTransition : MonoBehaviour
    {
        public float fadeDuration = 0.5f;
        public Texture2D fadeTexture;
        public ILoadingScreenController loadingScreenController;

        public event Action<NextScene> SceneIsLoading;
        public event Action<NextScene> SceneHasChanged;

        public bool IsLoading { get; private set; }

        /// <summary>How far the screen is faded out (0: the scene shows, 1: only the fade texture).</summary>
        internal float FadeAmount { get; private set; }

        public void LoadScene(string sceneName)
        {
            LoadScene(new NextScene(sceneName));
        }

        public void LoadScene(NextScene scene, bool showLoadingScreen = true)
        {
            if (IsLoading)
            {
                Debug.LogWarning("SceneTransition: already loading a scene, " + scene.Name + " is not loaded.");
                return;
            }
            IsLoading = true;
            StartCoroutine(Transition(scene, showLoadingScreen ? loadingScreenController : null));
        }

        IEnumerator Transition(NextScene scene, ILoadingScreenController controller)
        {
            if (SceneIsLoading != null)
                SceneIsLoading(scene);

            yield return StartCoroutine(Fade(0f, 1f));

            if (controller != null)
            {
                if (!controller.IsInitialized)
                    yield return StartCoroutine(WaitFor(controller.Initialize));
                yield return StartCoroutine(WaitFor(controller.AnimateInBegin));
            }

            SceneManager.LoadScene(scene.Name);
            yield return null;

            if (SceneHasChanged != null)
                SceneHasChanged(scene);

            if (controller != null)
                yield return StartCoroutine(WaitFor(controller.AnimateOutBegin));

            yield return StartCoroutine(Fade(1f, 0f));
            IsLoading = false;
        }

        IEnumerator Fade(float from, float to)
        {
            float time = 0f;
            while (time < fadeDuration)
            {
                FadeAmount = Mathf.Lerp(from, to, time / fadeDuration);
                time += Time.deltaTime;
                yield return null;
            }
            FadeAmount = to;
        }

        static IEnumerator WaitFor(Action<Action> step)
        {
            bool done = false;
            step(() => done = true);
            while (!done)
                yield return null;
        }
    }

    /// <summary>The states the game can be in, as the game registers them (GameRoot: MainMenu, ingame, ...).</summary>
    public class SGameState
    {
        static readonly System.Collections.Generic.Dictionary<ushort, SGameState> states = new System.Collections.Generic.Dictionary<ushort, SGameState>();

        SGameState(ushort id, string name)
        {
            Id = id;
            Name = name;
        }

        internal ushort Id { get; private set; }
        internal string Name { get; private set; }

        public static SGameState Add(ushort id, string name)
        {
            var state = new SGameState(id, name);
            states[id] = state;
            return state;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace UnityGameBase.Core.Animation
{
    /// <summary>A loading screen that the scene transition shows while the next scene loads.</summary>
    public interface ILoadingScreenController
    {
        bool IsInitialized { get; }
        void Initialize(Action onDone);
        void AnimateInBegin(Action onDone);
        void AnimateOutBegin(Action onDone);
        bool CanLoadAsync();
    }
}
