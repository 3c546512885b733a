// Stand-in for the Unity engine (stubs/UnityEngine): StandIn is the stand-in's own frame loop, not Unity API.
// The start (player/) and the tests drive it: Frame() runs one frame of every live MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class StandIn
    {
        internal const float FrameTime = 1f / 60f;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Animator> animating = new List<Animator>();

        // set by Application.Quit: the start ends its loop
        public static bool QuitRequested { get; set; }

        // builds the root objects of the scene of this name; called by SceneManager.LoadScene
        public static Action<string> SceneLoader { get; set; }

        // a blank part of this type (for GameObject or Transform, a blank child) of a blank placeholder: the start gives it a scene's data
        public static Object BlankPart(GameObject owner, Type type) => type == typeof(GameObject) ? owner.BlankChild(type.Name, true)
            : typeof(Transform).IsAssignableFrom(type) ? owner.BlankChild(type.Name, true).transform : (Object)owner.BlankPart(type);

        // puts the pointer on this screen point and taps there: the left button is down in the next frame and up in the one after
        public static void Tap(Vector2 screenPoint) => Input.Tap(screenPoint);
        // moves the pointer to this screen point (where a drag the event system reports to its handler is), tapping nothing
        public static void Point(Vector2 screenPoint) => Input.Point(screenPoint);

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (var b in behaviours.ToArray()) if (!b.destroyed) b.CallByName("OnApplicationQuit", null);
        }

        internal static void Register(MonoBehaviour b) { if (!behaviours.Contains(b)) behaviours.Add(b); }
        internal static void Unregister(MonoBehaviour b) => behaviours.Remove(b);
        internal static void Replace(MonoBehaviour b, MonoBehaviour by) { int i = behaviours.IndexOf(b); if (i >= 0) behaviours[i] = by; }
        internal static void QueueDestroy(Object obj, float at) => destroyQueue.Add((obj, at));
        internal static void Animate(Animator animator) { if (!animating.Contains(animator)) animating.Add(animator); }

        // one frame: Start (before a behaviour's first Update), Update, blank animators' states, Invoke, coroutines, LateUpdate,
        // end-of-frame coroutines, then the objects whose Destroy is due
        public static void Frame()
        {
            Time.Advance();
            var all = behaviours.ToArray();
            foreach (var b in all)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; b.CallByName("Start", null); }
            foreach (var b in all) if (b.started && b.isActiveAndEnabled && !b.destroyed) b.CallByName("Update", null);
            foreach (var a in animating.ToArray()) if (a.EnterState()) animating.Remove(a);
            foreach (var b in all) if (b.isActiveAndEnabled && !b.destroyed) b.RunInvokes();
            RunCoroutines(all, false);
            foreach (var b in all) if (b.started && b.isActiveAndEnabled && !b.destroyed) b.CallByName("LateUpdate", null);
            RunCoroutines(all, true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); if (d.obj) d.obj.DestroyNow(); }
        }

        static void RunCoroutines(MonoBehaviour[] all, bool atEndOfFrame)
        {
            foreach (var b in all)
                foreach (var r in b.routines.ToArray())
                    if (!b.destroyed && r.Ready(atEndOfFrame)) r.Step();
        }

        // runs frames until the condition holds or the count is spent; tells whether it held
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
            return condition();
        }

        // destroys every object (the loaded scene's, then those kept on load, each the latest first, so that GameRoot's,
        // which the others call as they go, goes last), restarts time and rereads PlayerPrefs from its file, so that
        // tests start clean
        public static void Reset()
        {
            foreach (var go in GameObject.live.Where(g => g.transform.parent == null).Reverse().OrderBy(g => g.keptOnLoad).ToArray()) go.DestroyNow();
            behaviours.Clear();
            destroyQueue.Clear();
            animating.Clear();
            QuitRequested = false;
            PlayerPrefs.Forget();
            Time.Restart();
            Input.Restart();
        }
    }
}
