/*
 * Asset for one tutorial step, keyed by a game action id, with a trigger kind, an AI flag and
 * player and turn filters.
 */
using UnityEngine;
using Cyrevio.GameLogic.Model;
using Common;

namespace Common.Tutorials
{
    [CreateAssetMenu(fileName = "TutorialStep", menuName = "Cyrevio/Tutorial/Step")]
    public class IngameActionTutorialSetup : TutorialSetup<CyrevioGameActionId>
    {
        public bool foldout = false;
        [SerializeField]
        public bool isAIAction = false;
        public ActionTriggerState trigger;
        /// <summary>
        /// A value of -1 in playerId or turnNumber matches any player or turn.
        /// </summary>
        [SerializeField]
        public int playerId = -1;
        [SerializeField]
        public int turnNumber = -1;
    }
}
