/*
 * Builds the draw stacks shown on screen from the game state's DrawStacks list. It destroys the
 * existing child objects, creates one prefab instance per stack, places each one through the
 * procedural stack layout, and records it under its position index so that GetDrawStackByIndex can
 * look it up later. The static setup helper is also used by the build menu, which passes
 * isBuildStack as true.
 */
using UnityEngine;

using Rivals.GameLogic.Model;
using Common.GameLogic.Controllers;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.Unity.Components;
using UnityGameBase;

namespace Rivals.Unity.Components
{
    public class RivalsDrawStackMenuComponent : GameComponent<GameRoot>
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so callers see null whenever no instance is
        /// alive.
        /// </summary>
        public static RivalsDrawStackMenuComponent Instance { get; private set; }

        /// <summary>
        /// Keys are the zero-based order of the stacks in DrawStacks, rebuilt in full by each
        /// CreateDrawStacks call.
        /// </summary>
        Dictionary<int, RivalsGameStackComponent> drawStackMap = new Dictionary<int, RivalsGameStackComponent>();
        
        [SerializeField]
        private GameObject stackPrefab;


        private void Awake()
        {
            Instance = this;
        }

   

        void OnDestroy()
        {
            Instance = null;
        }

        public void CreateDrawStacks(DelayedControllerEvent delayedEvent, RivalsProceduralCardStacks proceduralCardStacks)
        {
            // Clearing first means no index from an earlier layout can point at a destroyed stack.
            // Unity defers Destroy to the end of the frame, so the old children are still present
            // while the new ones are created.
            drawStackMap.Clear();

            //Destroy current stacks
            foreach (Transform currentStack in transform)
            {
                GameObject.Destroy(currentStack.gameObject);
            }
            
            //Create new stacks
            int stackIndex = 0;
            foreach (RivalsCardStack cardStack in delayedEvent.RivalsGameState.DrawStacks)
            {
                GameObject cardStackObject = CreateAndSetupNewCardStack(stackPrefab, transform, cardStack, stackIndex, false);
                RivalsGameStackComponent gameStackComponent = cardStackObject.GetComponent<RivalsGameStackComponent>();                
                drawStackMap.Add(stackIndex, gameStackComponent);

                // The index also selects the layout slot, so the first stack in DrawStacks gets
                // the first draw stack position.
                cardStackObject.transform.position = proceduralCardStacks.GetDrawStackPosition(stackIndex);
                stackIndex++;
            }
        }

        /// <summary>
        /// The stack data is changed here: its GridPosition becomes (stackIndex, 0), so the row is
        /// always 0. SetParent with false keeps the prefab's local transform instead of its world
        /// placement.
        /// </summary>
        public static GameObject CreateAndSetupNewCardStack(GameObject stackPrefab, Transform stackParent, RivalsCardStack stackData, int stackIndex, bool isBuildStack)
        {
            stackData.GridPosition = new CardGridPosition(stackIndex, 0);

            GameObject cardStackObject = GameObject.Instantiate(stackPrefab);
            cardStackObject.transform.SetParent(stackParent, false);
            RivalsGameStackComponent stackComponent = cardStackObject.GetComponent<RivalsGameStackComponent>();

            //define name for menu
            stackComponent.stackType = stackData.StackType;
            stackComponent.ChangeCardsCountByAmount(stackData.Cards.Count);
            

            //Set card annimation & name
            if (isBuildStack)
            {
                // An empty build stack gets no SetupBuildStack call and keeps the prefab
                // instance's default name.
                if (stackData.Cards.Count > 0)
                {
                    RivalsGameCardState cardData = stackData.Cards[0];
                    stackComponent.SetupBuildStack(cardData);
                    cardStackObject.name = cardData.CardData.ThemeCardDefinition.Id.ToString();
                }
            }
            else
            {
                stackComponent.SetupDrawStack(stackData.ThemeSet, stackIndex);
                // The index is appended to the theme set's text, so stack 2 ends in "2" and each
                // draw stack gets a distinct name.
                cardStackObject.name = stackData.ThemeSet.ToString() + stackIndex;
            }

            return cardStackObject;
        }

        public RivalsGameStackComponent GetDrawStackByIndex(int stackIndex)
        {
            // An unknown index returns null instead of throwing.
            if (!drawStackMap.ContainsKey(stackIndex))
            {
                return null;
            }

            return drawStackMap[stackIndex];
        }
     }
}
