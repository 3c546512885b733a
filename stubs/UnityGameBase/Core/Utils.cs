// Replacement for the UnityGameBase framework (stubs/UnityGameBase): the state machine that the menus and the
// ingame screens run on, a few engine helpers, and a bridge that runs work of other threads on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameBase.Core.Utils
{
    /// <summary>A named state of a BaseStateMachine.</summary>
    public abstract class BaseState : IDisposable
    {
        protected BaseState(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The machine the state was added to.</summary>
        public BaseStateMachine Statemachine { get; internal set; }

        public abstract void Start(Action onDone = null);
        public abstract void End(Action onDone = null);
        public abstract void Update();

        /// <summary>Whether the machine may go from this state to the target.</summary>
        public virtual bool IsTransitionAllowed(BaseState target)
        {
            return true;
        }

        /// <summary>Called when the state is removed from its machine.</summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Holds named states, one of them active. A transition ends the active state, then starts the next one;
    /// StateChangeTriggered, StateChanged and StateChangeFinished tell its steps.
    /// </summary>
    public class BaseStateMachine
    {
        public enum ResultCode
        {
            StateTransitionActivated,
            StateNotFound,
            TransitionNotAllowed,
            TransitionInProgress,
        }

        readonly Dictionary<string, BaseState> states = new Dictionary<string, BaseState>();
        BaseState activeState;
        bool inTransition;

        public event Action<BaseState, BaseState> StateChangeTriggered;
        public event Action<BaseState, BaseState> StateChanged;
        public event Action<BaseState, BaseState> StateChangeFinished;

        public void AddState(BaseState state)
        {
            state.Statemachine = this;
            states[state.Name] = state;
        }

        /// <summary>Removes the state and disposes it; an active state is ended first when endIfActive is set.</summary>
        public void RemoveState(string name, bool endIfActive)
        {
            BaseState state;
            if (!states.TryGetValue(name, out state))
                return;
            states.Remove(name);
            if (state == activeState)
            {
                activeState = null;
                if (endIfActive)
                    state.End();
            }
            state.Dispose();
            state.Statemachine = null;
        }

        public BaseState GetState(string name)
        {
            BaseState state;
            return states.TryGetValue(name, out state) ? state : null;
        }

        public BaseState GetActiveState()
        {
            return activeState;
        }

        public ResultCode SetActiveState(string name)
        {
            return SetActiveState(name, null);
        }

        public ResultCode SetActiveState(string name, Action onDone)
        {
            var next = GetState(name);
            if (next == null)
            {
                Debug.LogWarning("BaseStateMachine: no state " + name);
                return ResultCode.StateNotFound;
            }
            if (inTransition)
                return ResultCode.TransitionInProgress;
            var previous = activeState;
            if (previous != null && !previous.IsTransitionAllowed(next))
                return ResultCode.TransitionNotAllowed;

            inTransition = true;
            if (StateChangeTriggered != null)
                StateChangeTriggered(previous, next);

            Action startNext = () =>
            {
                activeState = next;
                inTransition = false;
                if (StateChanged != null)
                    StateChanged(previous, next);
                next.Start(() =>
                {
                    if (StateChangeFinished != null)
                        StateChangeFinished(previous, next);
                    if (onDone != null)
                        onDone();
                });
            };

            if (previous != null)
                previous.End(startNext);
            else
                startNext();
            return ResultCode.StateTransitionActivated;
        }
    }

    /// <summary>Engine helpers.</summary>
    public static class UGBHelpers
    {
        public static void SetLayerRecursively(this Transform root, int layer)
        {
            root.gameObject.layer = layer;
            foreach (Transform child in root)
                SetLayerRecursively(child, layer);
        }

        /// <summary>The object under the mouse, by a ray from the main camera; null when nothing is hit.</summary>
        public static GameObject GetMouseRayObject()
        {
            var camera = Camera.main;
            if (camera == null)
                return null;
            RaycastHit hit;
            if (Physics.Raycast(camera.ScreenPointToRay(UnityEngine.Input.mousePosition), out hit))
                return hit.collider.gameObject;
            return null;
        }
    }

    /// <summary>UI helpers.</summary>
    public static class UIHelpers
    {
        static Texture2D transparentTexture;

        /// <summary>A 1x1 texture that is fully transparent.</summary>
        public static Texture2D TransparentTexture
        {
            get
            {
                if (transparentTexture == null)
                {
                    transparentTexture = new Texture2D(1, 1);
                    transparentTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, 0f));
                    transparentTexture.Apply();
                }
                return transparentTexture;
            }
        }
    }

    /// <summary>Runs actions handed in from any thread on the frame loop.</summary>
    public static class ThreadingBridge
    {
        static readonly Queue<Action> queue = new Queue<Action>();
        static Runner runner;

        public static void Dispatch(Action action)
        {
            lock (queue)
                queue.Enqueue(action);
        }

        /// <summary>Creates the hidden object whose Update runs the queued actions (from the main thread).</summary>
        internal static void EnsureRunner()
        {
            if (runner != null)
                return;
            var go = new GameObject("ThreadingBridge");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                while (true)
                {
                    Action action;
                    lock (queue)
                    {
                        if (queue.Count == 0)
                            return;
                        action = queue.Dequeue();
                    }
                    action();
                }
            }
        }
    }
}
