/*
 * One row of DebugLogScreen: Setup writes the text and color to its label, Text reads the text
 * back for copying, and DestroyEntry removes the row's GameObject when trimmed or cleared.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Unity.Utilities
{
    public class DebugLogEntry : MonoBehaviour
    {
        [SerializeField]
        private LocalizedTextComponent text;

        public string Text
        {
            get { return text.text; }
        }

        public void Setup(string t, Color c)
        {
            text.text = t;
            text.color = c;
        }

        public void DestroyEntry()
        {
            Destroy(gameObject);
        }
    }
}
