// Replacement for the UnityGameBase framework (stubs/UnityGameBase): XUI, the screens, their manager and the
// widgets the screens are built of. Screens are components that the ScreenManager finds or creates by name;
// showing one activates its UI and runs its transition; without one it is shown at the end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameBase.Core.Globalization;

namespace UnityGameBase.Core.XUI
{
    /// <summary>A part of a screen that the screen's code reaches by name.</summary>
    public interface IWidget
    {
    }

    /// <summary>A widget that only marks an object of the screen for its code to find.</summary>
    public class WidgetReference : MonoBehaviour, IWidget { }

    public class Button : UnityEngine.UI.Button, IWidget { }
    public class Image : UnityEngine.UI.Image, IWidget { }
    public class RawImage : UnityEngine.UI.RawImage, IWidget { }
    public class Scrollbar : UnityEngine.UI.Scrollbar, IWidget { }

    /// <summary>A toggle that tells every click (with its event id) and can be set with or without its event.</summary>
    public class Toggle : UnityEngine.UI.Toggle, IWidget
    {
        public static event Action<Toggle, int, bool> ToggleClicked;

        internal int eventID;

        public void SetToggleIsOn(bool value, bool sendNotification = false)
        {
            if (sendNotification)
                isOn = value;
            else
                SetIsOnWithoutNotify(value);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (ToggleClicked != null)
                ToggleClicked(this, eventID, isOn);
        }
    }

    /// <summary>A slider that tells whether the user is dragging one.</summary>
    public class Slider : UnityEngine.UI.Slider, IWidget
    {
        public static bool IsTouchedByUser { get; private set; }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            IsTouchedByUser = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            IsTouchedByUser = false;
        }
    }

    /// <summary>An input field that tells whether the user is touching one, and when a touch keyboard closes.</summary>
    public class InputField : UnityEngine.UI.InputField, IWidget
    {
        public static bool IsTouchedByUser { get; private set; }

        /// <summary>The text and whether it was confirmed, when the touch keyboard closes (there is none here).</summary>
        public event Action<string, bool> TouchKeyboardInputFinishedEvent;

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            IsTouchedByUser = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            IsTouchedByUser = false;
        }
    }

    /// <summary>A text that shows the localized text of its key.</summary>
    public class LocalizedTextComponent : UnityEngine.UI.Text, IWidget
    {
        [SerializeField]
        private string key;

        /// <summary>Whether the key is looked up; when not set, the text is shown as it is.</summary>
        public bool useLocaFiles = true;

        private string[] parameters;

        public string Key
        {
            get { return key; }
            set { key = value; Localize(); }
        }

        /// <summary>The values filled into the localized text's {0}, {1}, ...</summary>
        public string[] Params
        {
            get { return parameters; }
            set { parameters = value; Localize(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Localize();
        }

        void Localize()
        {
            if (useLocaFiles && !string.IsNullOrEmpty(key))
                text = parameters != null ? new LString(key).Params(parameters) : new LString(key).ToString();
        }
    }

    /// <summary>Animates a screen in and out.</summary>
    public abstract class TransitionController : MonoBehaviour
    {
        public abstract void Show(Action onDone);
        public abstract void Hide(Action onDone);
    }

    /// <summary>
    /// A screen: its UI (screenInstance) shows and hides, animated by a TransitionController on it when there is one.
    /// </summary>
    public abstract class BaseScreen : MonoBehaviour
    {
        /// <summary>The screen's UI: the screen's own object and its children, there once the screen is first shown.</summary>
        public GameObject screenInstance
        {
            get { return shown ? gameObject : null; }
        }
        bool shown;

        public bool IsVisible { get; private set; }

        protected virtual void OnEnable()
        {
        }

        public virtual void Show(Action onDone = null)
        {
            IsVisible = true;
            shown = true;
            screenInstance.SetActive(true);
            var transition = screenInstance.GetComponent<TransitionController>();
            if (transition != null)
                transition.Show(onDone);
            else if (onDone != null)
                StartCoroutine(Shown(onDone));
        }

        // shown at the end of the frame, as the game's own transition shows a screen: its Show has set it up by then
        static System.Collections.IEnumerator Shown(Action onDone)
        {
            yield return new WaitForEndOfFrame();
            onDone();
        }

        public virtual void Hide(Action onDone = null)
        {
            IsVisible = false;
            if (!shown)
            {
                if (onDone != null)
                    onDone();
                return;
            }
            var transition = screenInstance.GetComponent<TransitionController>();
            Action hidden = () =>
            {
                if (!IsVisible)
                    screenInstance.SetActive(false);
                if (onDone != null)
                    onDone();
            };
            if (transition != null && screenInstance.activeInHierarchy)
                transition.Hide(hidden);
            else
                hidden();
        }

        /// <summary>The widget of type T named name on the layer (a child of the screen's UI) of that name.</summary>
        public T GetWidget<T>(string layer, string name) where T : Component
        {
            var layerTransform = screenInstance.transform.Find(layer);
            var widget = layerTransform != null ? layerTransform.Find(name) : null;
            return widget != null ? widget.GetComponent<T>() : null;
        }
    }

    /// <summary>Finds the screens by name; a screen that no scene holds is made from its prefab, hidden, under the manager.</summary>
    public class ScreenManager : MonoBehaviour
    {
        static ScreenManager instance;
        readonly Dictionary<string, BaseScreen> screens = new Dictionary<string, BaseScreen>();

        public static ScreenManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("ScreenManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<ScreenManager>();
                }
                return instance;
            }
        }

        public T GetScreen<T>(string screenName) where T : BaseScreen
        {
            BaseScreen screen;
            if (screens.TryGetValue(screenName, out screen) && screen != null)
                return screen as T;

            foreach (var found in FindObjectsOfType<T>())
                if (found.name == screenName)
                    return (T)(screens[screenName] = found);

            // the screen's prefab is not shipped: a blank placeholder of it (see Resources.Load)
            var created = Instantiate(Resources.Load<T>(screenName), transform, false);
            created.name = screenName;
            created.gameObject.SetActive(false);
            screens[screenName] = created;
            return created;
        }
    }
}
