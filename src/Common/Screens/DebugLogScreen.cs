/*
 * A debug console screen. AddEntry adds a text row per message under the console content and keeps
 * at most 100 rows by destroying the oldest. The copy button joins every row into the system
 * clipboard, and the clear button destroys all rows. The log and back buttons both slide the panel
 * between its default and target positions, and the back button is visible only while the panel is
 * open. Widgets are looked up by the layer/name pairs below. Show must run before Hide, because
 * Hide uses the buttons that Show found.
 */
using System.Collections.Generic;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;
using System;

namespace Common.Screens
{
    public class DebugLogScreen : BaseScreen
    {
        #region Widget/Animation Names
        private const string CONSOLE_LAYER = "ConsoleScrollRect", CONSOLE_NAME = "ConsoleTextEntries";
        private const string UIANIMATION_LAYER= "DebugLog", UIANIMATION_NAME = "ContentPanel";
        private const string BACKBUTTON_LAYER = "DebugLog", BACKBUTTON_NAME = "BackButton";
        private const string LOG_BUTTON_LAYER= "ContentPanel", LOG_BUTTON_NAME = "LogButton";
        private const string CLEAR_BUTTON_LAYER = "ContentPanel", CLEAR_BUTTON_NAME = "ClearButton";
        private const string COPY_BUTTON_LAYER = "ContentPanel", COPY_BUTTON_NAME = "CopyPasteButton";
        private const string ONLINE_LAYER = "Info", ONLINE_NAME = "EntryOnline";
        private const string AUTH_LAYER = "Info", AUTH_NAME = "EntryAuth";
        private const string USERNAME_LAYER = "Info", USERNAME_NAME = "EntryUserName";
        private const string USERID_LAYER = "Info", USERID_NAME = "EntryUserId";
        #endregion

        /// <summary>
        /// Looked up through GetWidget on every access rather than cached.
        /// </summary>
        private UIPositionAnimation UIanimation
        {
            get { return GetWidget<UIPositionAnimation>(UIANIMATION_LAYER, UIANIMATION_NAME); }
        }

        [SerializeField]
        private GameObject entryPrefab;
        private Button logButton;
        private Button clearButton;
        private Button backButton;
        /// <summary>
        /// True while the panel sits at its target position; only HandleLogButtonClicked flips it.
        /// </summary>
        private bool panelEnabled;
        private Transform parentTx;
        /// <summary>
        /// Rows in the order they were created, oldest first, so index 0 is the one trimmed.
        /// </summary>
        private List<DebugLogEntry> entriesList = new List<DebugLogEntry>();

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            parentTx = GetWidget<WidgetReference>(CONSOLE_LAYER, CONSOLE_NAME).transform;
            logButton = GetWidget<Button>(LOG_BUTTON_LAYER, LOG_BUTTON_NAME);
            logButton.onClick.AddListener(HandleLogButtonClicked);
            backButton = GetWidget<Button>(BACKBUTTON_LAYER, BACKBUTTON_NAME);
            // The back button shares the toggle handler and starts hidden because the panel is
            // placed at its default position below.
            backButton.onClick.AddListener(HandleLogButtonClicked);
            backButton.gameObject.SetActive(false);
            clearButton = GetWidget<Button>(CLEAR_BUTTON_LAYER, CLEAR_BUTTON_NAME);
            clearButton.onClick.AddListener(HandleOnClearButtonClicked);
            // The copy button is not cached, so Hide looks it up again to remove this listener.
            GetWidget<Button>(COPY_BUTTON_LAYER, COPY_BUTTON_NAME).onClick.AddListener(OnCopyClicked);

            UIanimation.GotoDefaultPositionInstantly();
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide (onDone);
            backButton.onClick.RemoveListener(HandleLogButtonClicked);
            logButton.onClick.RemoveListener(HandleLogButtonClicked);
            clearButton.onClick.RemoveListener(HandleOnClearButtonClicked);
            GetWidget<Button>(COPY_BUTTON_LAYER, COPY_BUTTON_NAME).onClick.RemoveListener(OnCopyClicked);
        }

        /// <summary>
        /// Null or empty text is ignored. entryPrefab must carry a DebugLogEntry, and parentTx must
        /// have been set by Show.
        /// </summary>
        public void AddEntry(string text, Color c)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            GameObject entry = Instantiate(entryPrefab) as GameObject;
            // Passing false keeps the prefab's local layout values instead of its world position.
            entry.transform.SetParent(parentTx, false);

            DebugLogEntry e = entry.GetComponent<DebugLogEntry>();
            e.Setup(text, c);
            entriesList.Add(e);

            // Example: adding the 101st row destroys row 0, leaving 100.
            if(entriesList.Count > 100)
            {
                entriesList[0].DestroyEntry();
                entriesList.RemoveAt(0);
            }
        }

        private void OnCopyClicked()
        {
            string clipboard = string.Empty;

            foreach (var entry in entriesList)
            {
                // Every row is followed by a newline, so rows "a" and "b" give "a\nb\n".
                clipboard += entry.Text + "\n";
            }

            GUIUtility.systemCopyBuffer = clipboard;
        }

        void OnDestroy()
        {
            foreach (var entry in entriesList)
            {
                // Rows destroyed elsewhere, for example together with their parent, compare equal
                // to null in Unity and are skipped.
                if (entry != null)
                {
                    entry.DestroyEntry();
                }
            }

            entriesList.Clear();
        }

        private void HandleOnClearButtonClicked()
        {
            // Reuses OnDestroy only to destroy the rows and empty the list; the screen itself
            // stays.
            OnDestroy();
        }

        private void HandleLogButtonClicked()
        {
            if (panelEnabled)
            {
                panelEnabled = false;
                UIanimation.GotoDefaultPosition();
                backButton.gameObject.SetActive(false);
            }
            else
            {
                panelEnabled = true;
                UIanimation.GotoTargetPosition();
                backButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The setters do not check for a missing widget, so the named widget must exist.
        /// </summary>
        public void SetAuthenticated(string authString, Color authColor)
        {
            LocalizedTextComponent tc = GetWidget<LocalizedTextComponent>(AUTH_LAYER, AUTH_NAME);
            tc.text = authString;
            tc.color = authColor;
        }

        public void SetUserId(string userId)
        {
            LocalizedTextComponent tc = GetWidget<LocalizedTextComponent>(USERID_LAYER, USERID_NAME);
            tc.text = userId;
        }

        public void SetUserName(string userName)
        {
            LocalizedTextComponent tc = GetWidget<LocalizedTextComponent>(USERNAME_LAYER, USERNAME_NAME);
            tc.text = userName;
        }

        public void SetOnline(string onlineText, Color onlineColor)
        {
            LocalizedTextComponent tc = GetWidget<LocalizedTextComponent>(ONLINE_LAYER, ONLINE_NAME);
            tc.text = onlineText;
            tc.color = onlineColor;
        }
    }
}
