/*
 * Game log panel. New entries are queued and turned into display objects: while the panel is
 * active, a coroutine adds one every newEntryDelay seconds, and while it is inactive, AddEntry
 * builds them at once and lights the indicator. At most MAX_ENTRIES displays are kept, with the
 * oldest removed first, while GameLog collects the text of every dequeued entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Unity.GameLog;

namespace Common.Screens.SocialLog
{
    public class GameLogPanel : BaseLogPanel
    {
        /// <summary>
        /// Example: adding the 101st display destroys the oldest, leaving 100.
        /// </summary>
        private const int MAX_ENTRIES = 100;

        [SerializeField] private GameObject gameLogEntryPrefab;
        [SerializeField] float newEntryDelay = 0.2f;

        public event Action<string> AlmanacButtonClicked;

        public override SocialLogState ScreenState { get { return SocialLogState.GAME_LOG; } }

        private List<Common.Unity.UI.SocialLog.GameLogEntryDisplay> entries = new List<Unity.UI.SocialLog.GameLogEntryDisplay>();
        private string gameLogString = string.Empty;

        public override void Clear()
        {
            foreach (Common.Unity.UI.SocialLog.GameLogEntryDisplay entry in entries)
            {
                Destroy(entry.gameObject);
            }
            // Clearing also empties the queue, so entries not yet shown are lost.
            gameLogString = string.Empty;
            entries.Clear();
            entriesQueue.Clear();
        }

        public string GameLog { get { return gameLogString; } }

        private class EntryVO
        {
            public GameLogEntryConfiguration config;
            public Color color;
        }

        /// <summary>
        /// The capacity only sizes the queue at first; the queue itself is not limited.
        /// </summary>
        private Queue<EntryVO> entriesQueue = new Queue<EntryVO>(MAX_ENTRIES + 1);

        WaitForSeconds cachedNewEntryWaitForSeconds;

        void Awake()
        {
            // The template is hidden so it never shows itself; each clone is activated in
            // DequeueEntry.
            gameLogEntryPrefab.SetActive(false);
            // Cached from newEntryDelay at Awake, so later changes to the field have no effect.
            cachedNewEntryWaitForSeconds = new WaitForSeconds(newEntryDelay);
        }

        void OnEnable()
        {
            // Builds the whole backlog at once on enable, so only entries that arrive while the
            // panel is visible are paced.
            DequeueInstantly();
            StartCoroutine(DequeueAllEntries());
        }

        void OnDisable()
        {
            // Stops the pacing loop. Entries added while disabled are built immediately by
            // AddEntry instead.
            StopAllCoroutines();
        }

        public void AddEntry(GameLogEntryConfiguration config, Color color)
        {
            var entry = new EntryVO();
            entry.color = color;
            entry.config = config;
            entriesQueue.Enqueue(entry);

            // With the panel hidden there is no coroutine running, so the entry is built right
            // away.
            if (!gameObject.activeInHierarchy)
                DequeueInstantly();
        }

        private void DequeueInstantly()
        {
            while (entriesQueue.Count > 0)
            {
                DequeueEntry();
            }
            GotoScrollRectBottom(() =>
            {
            });
        }

        IEnumerator DequeueAllEntries()
        {
            // Created once per run of the coroutine, so the loop waits for the queue to become
            // non-empty without building a new condition each time.
            var cachedWaitUntilEntries = new WaitUntil(() => entriesQueue.Count > 0);
            while (true)
            {
                while (entriesQueue.Count > 0)
                {
                    DequeueEntry();
                    // Waits newEntryDelay between entries so they appear one at a time.
                    yield return cachedNewEntryWaitForSeconds;
                }
                yield return cachedWaitUntilEntries;
            }
        }

        private void DequeueEntry()
        {
            EntryVO entryVO = entriesQueue.Dequeue();
            GameObject newObject = Instantiate(gameLogEntryPrefab);
            newObject.SetActive(true);
            newObject.transform.SetParent(entriesContainer.transform, false);
            Common.Unity.UI.SocialLog.GameLogEntryDisplay entry = newObject.GetComponent<Common.Unity.UI.SocialLog.GameLogEntryDisplay>();
            entry.Setup(entryVO.config, entryVO.color);
            entry.AlmanacButtonClicked += OnShowAlmanacEntry;
            entries.Add(entry);

            if (!gameObject.activeInHierarchy)
                EnableMessageIndicator();

            if (entries.Count > MAX_ENTRIES)
            {
                Common.Unity.UI.SocialLog.GameLogEntryDisplay entryToDestroy = entries[0];
                entries.RemoveAt(0);
                Destroy(entryToDestroy.gameObject);
            }
            GotoScrollRectBottom(() =>
            {
            });

            // The accumulated text is never trimmed, unlike the displayed entries.
            gameLogString += entryVO.config.text + "\n";

            if (!gameObject.activeInHierarchy)
                EnableMessageIndicator();

            if (entries.Count > MAX_ENTRIES)
            {
                Common.Unity.UI.SocialLog.GameLogEntryDisplay entryToDestroy = entries[0];
                entries.RemoveAt(0);
                Destroy(entryToDestroy.gameObject);
            }
        }
        
        /// <summary>
        /// Forwards an entry's almanac id to this panel's subscribers.
        /// </summary>
        private void OnShowAlmanacEntry(string almanacEntryId)
        {
            if (AlmanacButtonClicked != null)
                AlmanacButtonClicked.Invoke(almanacEntryId);
        }
    }
}
