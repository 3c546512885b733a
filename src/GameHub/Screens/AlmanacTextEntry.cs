/*
 * Shows one almanac item: a category header when there is no entry, or an entry subheader plus
 * body text. The body is split on newlines, and each line gets its own clone of the hidden
 * template text, created one per frame. Search highlighting wraps each match in bold colored
 * rich-text tags and is also spread over frames. The content is stored so that OnEnable can
 * rebuild it, because building is skipped while the object is inactive. All work shares this
 * component's coroutines, so each step stops whatever was running before it starts.
 */
using System.Collections;
using System.Collections.Generic;
using Common.PlayerAccount.Almanac;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class AlmanacTextEntry : MonoBehaviour
    {
        const int MAX_ENTRY_LENGTH = 4096;

        public Entry Entry { get; private set; }
        public Category Category { get; private set; }

        [SerializeField] LocalizedTextComponent text;
        [SerializeField] LocalizedTextComponent header;
        [SerializeField, Tooltip("Optional.")] GameObject headerContainer;
        [SerializeField] LocalizedTextComponent subHeader;

        /// <summary>
        /// stringParts holds the raw lines of content. textParts holds the created components for
        /// those lines, index for index, and may be shorter while creation is still running.
        /// </summary>
        string[] stringParts;
        string content;

        [SerializeField] Color highlightColor = Color.green;

        private List<LocalizedTextComponent> textParts = new List<LocalizedTextComponent>();

        /// <summary>
        /// Matching is done against lowercased text while the search itself is not lowercased, so
        /// searches are expected in lowercase.
        /// </summary>
        string currentSearch = string.Empty;

        public void Setup(Category cat, Entry entry = null, string search = "")
        {
            Entry = entry;
            Category = cat;
            currentSearch = search;

            // The header appears only for a category item, and the subheader only for an entry.
            // The template text stays hidden and is used only as a prototype for cloning.
            header.gameObject.SetActive(entry == null);
            if (headerContainer != null)
                headerContainer.gameObject.SetActive(entry == null);

            header.text = cat.Name;
            text.gameObject.SetActive(false);

            subHeader.gameObject.SetActive(entry != null);
            if (entry != null)
            {
                subHeader.text = entry.Name;
                SetText(entry.Text);
            }
        }

        private void OnEnable()
        {
            // content stays null until SetText first runs, so a category-only item does nothing
            // here.
            if (content != null)
            {
                SetText(content);
            }
        }

        void SetText(string c)
        {
            content = c;

            // While inactive, the content is only stored, because coroutines cannot be started on
            // an inactive object. OnEnable rebuilds it later.
            if (!gameObject.activeInHierarchy)
                return;

            foreach (var t in textParts)
                Destroy(t.gameObject);

            textParts.Clear();

            // For example, "a\nb\n" splits into "a", "b" and an empty string, which gives three
            // line components.
            stringParts = content.Split('\n');
            text.gameObject.SetActive(false);

            StopAllCoroutines();
            StartCoroutine(CreateTextElements());
        }

        IEnumerator CreateTextElements()
        {
            for (var idx = 0; idx < stringParts.Length; ++idx)
            {
                var newString = stringParts[idx];
                var newText = Instantiate<LocalizedTextComponent>(text);
                newText.transform.SetParent(text.transform.parent, false);
                newText.transform.localScale = text.transform.localScale;
                newText.gameObject.SetActive(true);
                newText.text = newString;

                textParts.Add(newText);

                // One line is created per frame, so a long entry appears gradually.
                yield return new WaitForEndOfFrame();
            }

            // The search is applied only once every line exists, because SetSearchString returns
            // early while textParts is shorter than stringParts.
            if (!string.IsNullOrEmpty(currentSearch))
            {
                SetSearchString(currentSearch);
            }
        }

        public void DestroyEntry()
        {
            Destroy(this.gameObject);
        }

        public bool Contains(string str)
        {
            // A null or empty search matches everything. An entry is matched on its text, and a
            // category-only item on its category name, both lowercased.
            if (string.IsNullOrEmpty(str))
                return true;

            var containsEntry = Entry != null && Entry.Text.ToLower().Contains(str);
            var containsCategory = Entry == null && Category.Name.ToLower().Contains(str);

            return containsCategory || containsEntry;
        }

        public void SetSearchString(string search)
        {
            currentSearch = search;

            if (Entry != null)
            {
                // If the lines are still being created, the search is only stored here, and
                // CreateTextElements applies it when it finishes.
                if (stringParts != null && textParts.Count < stringParts.Length)
                    return;

                StopAllCoroutines();
                StartCoroutine(SetSearchStringCoroutine());
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(SetSearchStringForHeaderCoroutine());
            }
        }

        IEnumerator SetSearchStringForHeaderCoroutine()
        {
            // An empty search restores the plain category name.
            if (string.IsNullOrEmpty(currentSearch))
            {
                header.text = Category.Name;
                yield break;
            }

            yield return SetSearchStringOnComponent(header, Category.Name);
        }

        IEnumerator SetSearchStringCoroutine()
        {
            if (string.IsNullOrEmpty(currentSearch))
            {
                // An empty search restores the raw lines one per frame, so earlier highlighting is
                // removed.
                for (int idx = 0; idx < textParts.Count; ++idx)
                {
                    var t = textParts[idx];
                    t.text = stringParts[idx];

                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                for (var idx = 0; idx < textParts.Count; ++idx)
                {
                    var t = textParts[idx];
                    var s = stringParts[idx];

                    yield return SetSearchStringOnComponent(t, s);
                }
            }

            yield return SetSearchStringOnComponent(subHeader, Entry.Name);
        }

        IEnumerator SetSearchStringOnComponent(LocalizedTextComponent comp, string c)
        {
            var filteredText = string.Empty;

            // The lowercased copy is split on the search. Part lengths are then mapped back onto
            // the original text, so the original casing is kept. For example, with "Road Building"
            // and "road" the parts are "" and " building". This appends "", then the highlighted
            // "Road" from offsets 0 to 4, then " Building" from offset 4.
            var strings = c.ToLower().Split(new[] { currentSearch }, System.StringSplitOptions.None);
            var stringIdx = 0;

            for (var idx = 0; idx < strings.Length; ++idx)
            {
                var s = strings[idx];
                var length = s.Length;

                var nextSubStr = c.Substring(stringIdx, length);
                filteredText += nextSubStr;
                stringIdx += length;

                if (idx < strings.Length - 1)
                {
                    var cutText = c.Substring(stringIdx, currentSearch.Length);
                    var searchHighlighted = "<b><color=#" + Common.Unity.Utilities.Utilities.ColorToHex(highlightColor) + ">" + cutText + "</color></b>";

                    filteredText += searchHighlighted;
                    stringIdx += currentSearch.Length;
                }

                // The loop yields once per piece, and comp is updated only at the end, so the text
                // changes all at once.
                yield return new WaitForEndOfFrame();
            }

            comp.text = filteredText;
        }
    }
}
