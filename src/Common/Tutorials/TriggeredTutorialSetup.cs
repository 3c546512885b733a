/*
 * Tutorial step asset keyed by TriggeredTutorialStage, adding nothing to the generic base.
 */
using UnityEngine;
using Common;

namespace Common.Tutorials
{
    [CreateAssetMenu(fileName = "TriggeredTutorialStep", menuName = "Cyrevio/Tutorial/TriggeredTutorial")]
    public class TriggeredTutorialSetup : TutorialSetup<TriggeredTutorialStage>
    {
    }
}
