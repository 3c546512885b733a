/*
 * Default tutorial step that shows the text board over the normal background and hides the quest
 * panel; Hide leaves everything as Show set it.
 */
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialDefault : ShowTutorialElementBase
    {
        public override void Show()
        {
            ingameRefs.textBoard.gameObject.SetActive(true);
            ingameRefs.questPanel.gameObject.SetActive(false);
            ingameRefs.normalBackground.gameObject.SetActive(true);
        }

        public override void Hide()
        {
           
        }
    }
}
