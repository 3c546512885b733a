/*
 * Spaces out AI players' responses over time. OnAnyActionsAvailable queues each player's actions
 * and game state under the player id with a target time. The first queued entry starts
 * HandlePlayerActions, which adds 0.1 to CurrentTime every 0.1 seconds. It passes each entry whose
 * time has been reached to that player's controller, then removes the entry. When the queue is
 * empty, the loop ends and CurrentTime goes back to zero. The test path skips the queue and calls
 * the given controller at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers;
using Common.GameLogic.Communication;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;
using Common.Unity;
using UnityGameBase;

namespace Cyrevio.Unity.Components
{
    class AIActionData
    {
        public List<CommonGameActionState> actions;
        public CommonGameState gameState;
        public float targetTime;

        public AIActionData(List<CommonGameActionState> actions, CommonGameState gameState, float targetTime)
        {
            this.actions = actions;
            this.gameState = gameState;
            this.targetTime = targetTime;
        }
    }

    public class TimedAIPlayer : GameComponent<GameRoot>
    {
        private Dictionary<int, AIActionData> aiActionTimerData;

        public float RoundTimer { get; private set; }

        public float CurrentTime { get; private set; }

        public float TimeForTurn { get; private set; }

        public static TimedAIPlayer Instance { get; private set; }

        private void Start()
        {
            Instance = this;
            CurrentTime = 0f;

            aiActionTimerData = new Dictionary<int, AIActionData>();
        }

        public void OnAnyActionsAvailable(List<CommonGameActionState> actions, CommonGameState gs, int id)
        {
            if (!aiActionTimerData.ContainsKey(id))
            {
                // The target is 0.5 s times the new queue size, measured from the shared
                // CurrentTime. For example, at time 0 the first entry gets 0.5 and a second gets
                // 1.0. A repeat id that is still pending is ignored.
                aiActionTimerData.Add(id, new AIActionData(actions, gs, (aiActionTimerData.Count + 1) * 0.5f));

                // Only the first insertion starts the loop; later entries join the loop that is
                // already running.
                if (aiActionTimerData.Count == 1)
                {
                    StartCoroutine(HandlePlayerActions());
                }
            }
        }

        private void Destroy()
        {
            UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        private IEnumerator HandlePlayerActions()
        {
            WaitForSeconds cachedWaitForSeconds = new WaitForSeconds(0.1f);
            while(aiActionTimerData.Count > 0)
            {
                yield return cachedWaitForSeconds;

                CurrentTime += 0.1f;

                // The keys are copied so entries can be removed during the loop without breaking
                // the enumeration.
                var aiDataCopy = new List<int>(aiActionTimerData.Keys);
                foreach(var key in aiDataCopy)
                {
                    if(CurrentTime >= aiActionTimerData[key].targetTime)
                    {
                        PlayerConnection playerConnection = CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GetPlayerConnection(key);
                        PlayerController controller = playerConnection.PlayerController;

                        // This is an exact type match, so a subclass is not called, but its entry
                        // is still removed below.
                        if (typeof(CyrevioAIPlayerController) == controller.GetType())
                        {
                            CyrevioAIPlayerController aiController = (CyrevioAIPlayerController)controller;
                            aiController.HandleActions(aiActionTimerData[key].actions, aiActionTimerData[key].gameState, key);
                        }
                        aiActionTimerData.Remove(key);
                    }
                }
            }
            // This also stops any test coroutines running on this component.
            StopAllCoroutines();
            CurrentTime = 0f;
        }

        public void OnAnyActionsAvailableTest(List<CommonGameActionState> actions, CommonGameState gameState, int playerId, CyrevioAIPlayerController controller)
        {
        	StartCoroutine(HandlePlayerActions(actions, gameState, playerId, controller));
        }

        private IEnumerator HandlePlayerActions(List<CommonGameActionState> actions, CommonGameState gameState, int playerId, CyrevioAIPlayerController controller)
        {
            yield return new WaitForEndOfFrame();
            controller.HandleActions(actions, gameState, playerId);
        }
    }
}
