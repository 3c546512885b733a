/*
 * Inserts line breaks into a LocalizedTextComponent's text so lines hold roughly wrapAtLetter
 * characters, breaking only at spaces. Wrap must be called after Awake has fetched the component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
    [RequireComponent(typeof(LocalizedTextComponent))]
    public class WrapText : MonoBehaviour
    {
        private LocalizedTextComponent text;
        [SerializeField]
        private int wrapAtLetter = 100;

        void Awake()
        {
            this.text = GetComponent<LocalizedTextComponent>();
        }

        public void Wrap()
        {
            string original = text.text;
            string add = string.Empty;
            int wordOffset = 0;

            foreach (var word in original.Split(' '))
            {
                // Only word lengths count, not spaces. Example with wrapAtLetter 10 and "hello
                // world again": 5, then 10 (not over), then 15 breaks before "again", giving
                // "hello world \nagain ".
                wordOffset += word.Length;

                if (wordOffset > wrapAtLetter)
                {
                    add += '\n';
                    // The reset leaves out the word that caused the break, so the next line counts
                    // from the word after it.
                    wordOffset = 0;
                }

                add += word + ' ';
            }

            // The result keeps a trailing space after the last word and before each inserted
            // break.
            text.text = add;
        }
    }
}
