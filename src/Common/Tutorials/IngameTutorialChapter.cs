/*
 * Asset holding ordered tutorial steps under the savegame name that the running scenario's name is
 * matched against.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Tutorials
{
    [CreateAssetMenu(fileName = "TutorialChapter", menuName = "Cyrevio/Tutorial/Chapter")]
    public class IngameTutorialChapter : ScriptableObject
    {
        public string savegame = string.Empty;
        [SerializeField]
        private List<IngameActionTutorialSetup> tutorials = new List<IngameActionTutorialSetup>();

        /// <summary>
        /// Steps are reached by index, so their order is the order they are shown in.
        /// </summary>
        public List<IngameActionTutorialSetup> Tutorials
        {
            get
            {
                return tutorials;
            }
        }
    }

}
