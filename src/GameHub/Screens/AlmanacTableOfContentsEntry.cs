/*
 * One table-of-contents row for an almanac category. When its toggle is switched on it raises
 * ButtonClicked with the row's category. SetToggleIsOn changes the toggle's state while
 * suppressing that event.
 */
using System;
using Common.PlayerAccount.Almanac;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class AlmanacTableOfContentsEntry : MonoBehaviour
    {
#pragma warning disable 0649
        [SerializeField]
        Toggle toggle;
#pragma warning restore 0649

        [SerializeField]
        LocalizedTextComponent[] tocTexts;

        public event Action<Category> ButtonClicked;

        public Category Category { get; private set; }

        public bool IsToggled { get { return toggle.isOn; } }

        private bool sendEvents = true;

        void Start()
        {
            // The listener is attached in Start, so toggle changes before Start do not raise
            // ButtonClicked.
            toggle.onValueChanged.AddListener((bool toggled) => {
                if (toggled && sendEvents)
                    ButtonClicked(Category);
            });
        }

        public void Setup(Category cat)
        {
            // The category name is copied into every text in tocTexts.
            Category = cat;

            foreach (var t in tocTexts)
                t.text = cat.Name;
        }

        public void DestroyEntry()
        {
            Destroy(gameObject);
        }

        public bool Contains(string search)
        {
            return Category.Contains(search);
        }

        public void SetToggleIsOn(bool b)
        {
            // sendEvents is cleared only around this call, so a listener fired synchronously
            // inside it sees false and stays silent.
            sendEvents = false;
            toggle.SetToggleIsOn(b, true);
            sendEvents = true;
        }
    }
}
