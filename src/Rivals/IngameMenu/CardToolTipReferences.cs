/*
 * Groups UI references for a card tooltip: a headline, two tabs each with background image and
 * text, a description, and lists of cost rows, victory point objects and attribute image lists.
 */
using System.Collections.Generic;
using Common.Screens;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Rivals.IngameMenu
{
    public class CardToolTipReferences : ToolTipReferences
    {
        public LocalizedTextComponent HeadlineText;
        public Image TabBackground1;
        public Image TabBackground2;
        public LocalizedTextComponent TabText1;
        public LocalizedTextComponent TabText2;
        public LocalizedTextComponent Description;
        public List<GameObject> CostRows;
        public List<GameObject> VictoryPointsList;
        public List<ListOfImage> AttributeLists;
    }
}
