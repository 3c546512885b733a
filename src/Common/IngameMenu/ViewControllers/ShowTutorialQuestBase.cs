/*
 * Common base for quest-style tutorial steps. Setup fills the quest panel with a header key and an
 * optional description key, and hides the text board and normal background. Show and Hide track
 * visibility, and Hide swaps the quest panel back for the text board. Subclasses call base.Show
 * and then Setup.
 */
using Common.Tutorials;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestBase : ShowTutorialElementBase
    {
        /// <summary>
        /// Private to this class, so subclasses that keep their own isShowing flag do not change
        /// it.
        /// </summary>
        private bool isShowing;

        public string descTextKey;

        public string headerText;

        public ShowTutorialQuestBase(string headerText, string descText)
        {
            this.headerText = headerText;
            descTextKey = descText;
        }

        protected virtual void Setup(bool showQuestPanel = true)
        {
            ingameRefs.questPanel.SetActive(showQuestPanel);
            ingameRefs.questHeader.Key = headerText;
            foreach (var desc in ingameRefs.questDescriptions)
            {
                desc.gameObject.SetActive(false);
            }
            // A null or empty key leaves every description entry hidden. Otherwise only the first
            // entry is used, so questDescriptions needs at least one element.
            if(descTextKey != null && descTextKey.Length > 0)
            {
                ingameRefs.questDescriptions[0].gameObject.SetActive(true);
                ingameRefs.questDescriptions[0].Key = descTextKey;
            }
            ingameRefs.normalBackground.gameObject.SetActive(false);
            ingameRefs.textBoard.SetActive(false);
        }

        public override void Show()
        {
            if (isShowing)
            {
                return;
            }
            isShowing = true;
        }

        public override void Hide()
        {
            if (!isShowing)
            {
                return;
            }
            isShowing = false;
            ingameRefs.questPanel.SetActive(false);
            ingameRefs.textBoard.SetActive(true);

        }
    }
}
