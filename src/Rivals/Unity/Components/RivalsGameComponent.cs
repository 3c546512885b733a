/*
 * Sets up a two-player card match on top of a shared game component. It registers itself as the
 * shared instance and builds every card stack from theme set and card definitions loaded from game
 * data. It also wires up the server, the AI opponent, player colours and resumed state.
 * InitializeGamemodeSpecifics drives setup: it records the mode and selected themes, then calls
 * the stack builders in a fixed order (build, open build, draw, event, discard), each writing into
 * the RivalsGameState passed by ref. The card helpers share one pattern: look up the card id, log
 * and skip unknown ids, set the target stack and wrap the theme definition in a fresh card state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic;
using Common.GameLogic.Communication;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic.Controllers;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Unity.UI.PlayerView;
using UnityEngine;

namespace Rivals.Unity.Components
{
    public class RivalsGameComponent : CommonGameComponent<RivalsGameComponent>
    {
        /////////////////////////////////////////////////////////////
        // Public members
        /////////////////////////////////////////////////////////////

        public RivalsServerComponent RivalsServer;

        /////////////////////////////////////////////////////////////
        // MonoBehaviour callbacks
        /////////////////////////////////////////////////////////////

        private void OnEnable()
        {
            // Overwrites the shared instance on every enable, so whichever component was enabled
            // most recently is the one the base class hands out.
            CommonGameComponent<RivalsGameComponent>.Instance = this;
        }

        private void OnDestroy()
        {
            // The server component owns the game logic, so destroying this component tears that
            // logic down too; without a server reference there is nothing to release.
            if (RivalsServer != null)
            {
                RivalsServer.DestroyGameLogic();
            }
        }

        /////////////////////////////////////////////////////////////
        // CommonGameComponent overrides
        /////////////////////////////////////////////////////////////
        protected override void InitializeGamemodeSpecifics(CommonGameState gameState, GameInformation gameInfo)
        {
            // Mode is stored first because CreateOpenBuildStack later checks the mode from
            // gameInfo to decide whether open build stacks exist at all.
            gameState.RivalsGameState.MatchState.GameMode = gameInfo.SelectedGameMode;

            // The list is created fresh only when slot one holds a theme; slots two and three
            // append after it, so list order follows slot order (slot 1, 2, 3).
            if(gameInfo.SelectedThemeSet1 != RivalsThemeSetTypes.None)
            {
                gameState.RivalsGameState.MatchState.ThemeSetList = new List<RivalsThemeSetTypes>();

                gameState.RivalsGameState.MatchState.ThemeSetList.Add(gameInfo.SelectedThemeSet1);
            }
            if (gameInfo.SelectedThemeSet2 != RivalsThemeSetTypes.None)
            {
                gameState.RivalsGameState.MatchState.ThemeSetList.Add(gameInfo.SelectedThemeSet2);
            }
            if (gameInfo.SelectedThemeSet3 != RivalsThemeSetTypes.None)
            {
                gameState.RivalsGameState.MatchState.ThemeSetList.Add(gameInfo.SelectedThemeSet3);
            }

            // Both definition sets are needed by every stack builder below; if either fails to
            // load, setup logs and returns before any stack or action handler is created.
            var loadedThemeData = RivalsThemeSetSerializer.LoadFromGame();
            var loadedCardDefs = RivalsCardDefinitionsSerializer.LoadFromGame();

            if (loadedThemeData == null || loadedCardDefs == null)
            {
                Debug.LogErrorFormat("Can't initialize theme set data, definitions not set; theme def: '{0}', card def: '{1}'", loadedThemeData, loadedCardDefs);
                return;
            }

            // The threshold is overridden only when the flag is on, slot one's theme has a
            // definition, and that definition carries a value. Example: a theme defining 12 sets
            // RequiredVictoryPoints to 12; otherwise the existing value stays.
            if (gameState.RivalsGameState.UseThemeGameVictoryPoints && loadedThemeData.ThemeSets.ContainsKey(gameInfo.SelectedThemeSet1) && loadedThemeData.ThemeSets[gameInfo.SelectedThemeSet1].ThemeGameVictoryPoints != null)
            {
                int themeVictoryTreshold = loadedThemeData.ThemeSets[gameInfo.SelectedThemeSet1].ThemeGameVictoryPoints.Value;
                gameState.RivalsGameState.MatchState.RequiredVictoryPoints = themeVictoryTreshold;
            }

            // Each builder writes its own fields of the state, so they do not depend on one
            // another's output, but all of them must run before the action handlers below are
            // initialised.
            CreateBuildStacks(ref gameState.RivalsGameState, loadedThemeData, loadedCardDefs);

            CreateOpenBuildStack(ref gameState.RivalsGameState, loadedThemeData, loadedCardDefs, gameInfo);

            CreateDrawStacks(ref gameState.RivalsGameState, loadedThemeData, loadedCardDefs, gameInfo);

            CreateEventCardStack(ref gameState.RivalsGameState, loadedThemeData, loadedCardDefs, gameInfo);

            CreateDiscardStack(ref gameState.RivalsGameState);

            // Runs last so the handlers are set up against a state whose stacks already exist.
            MonoBehaviourSingleton<RivalsHandleActionManager>.Instance.InitializeThemeSetActionHandlers(gameState);
        }

        /// <summary>
        /// Sorts every card of the basic build set into one of four fixed stacks by the stack type
        /// its card definition reports, then publishes the stacks with grid positions.
        /// </summary>
        private void CreateBuildStacks(ref RivalsGameState gameState, RivalsThemeSetDefinition themesetDefinition, RivalsCardDefinitions cardDefinitions)
        {
            // The dictionary indexer in the loop needs every card's stack type to be one of these
            // four keys.
            Dictionary<StackType, RivalsCardStack> stackDictionary = new Dictionary<StackType, RivalsCardStack>()
            {
                {StackType.RoadStack, new RivalsCardStack(){StackType = StackType.RoadStack, ThemeSet = RivalsThemeSetTypes.BasicBuildSet, Cards = new List<RivalsGameCardState>()}},
                {StackType.SettlementStack, new RivalsCardStack(){StackType = StackType.SettlementStack, ThemeSet = RivalsThemeSetTypes.BasicBuildSet,Cards = new List<RivalsGameCardState>()}},
                {StackType.RegionStack, new RivalsCardStack(){StackType = StackType.RegionStack, ThemeSet = RivalsThemeSetTypes.BasicBuildSet,Cards = new List<RivalsGameCardState>()}},
                {StackType.CityStack, new RivalsCardStack(){StackType = StackType.CityStack, ThemeSet = RivalsThemeSetTypes.BasicBuildSet,Cards = new List<RivalsGameCardState>()}},
            };

            var targetThemeSet = themesetDefinition.ThemeSets[RivalsThemeSetTypes.BasicBuildSet];

            if (targetThemeSet == null)
            {
                Debug.LogErrorFormat("Can't create build stacks: No theme set definition found.");
                return;
            }

            var cardDataList = targetThemeSet.CardList;

            // Add cards to stacks
            foreach (var themeDef in cardDataList)
            {
                if (!cardDefinitions.Cards.ContainsKey(themeDef.Id))
                {
                    Debug.LogErrorFormat("Could not find card with id: '{0}'", themeDef.Id);
                    continue;
                }

                var card = cardDefinitions.Cards[themeDef.Id];
                // The resolved stack type is written back onto the theme definition itself, so it
                // is also visible later through each card's ThemeCardDefinition.
                themeDef.TargetStack = card.GetStackType();
                var cardData = RivalsGameCardState.CreateEmpty();
                cardData.CardData.ThemeCardDefinition = themeDef;
                stackDictionary[themeDef.TargetStack.Value].Cards.Add(cardData);
            }

            // Sort and add to lookup
            int posX = 0;
            // Clearing first means a second run replaces the build stacks instead of adding
            // duplicate keys.
            gameState.BuildStacks.Clear();
            foreach (var stack in stackDictionary)
            {
                stack.Value.GridPosition = CardGridPosition.CreateEmpty();

                // posX is incremented before use, so positions start at 1: four stacks get X = 1,
                // 2, 3, 4 in dictionary enumeration order.
                posX++;
                stack.Value.GridPosition.PositionX = posX;
                gameState.BuildStacks.Add(stack.Key, stack.Value);
            }
        }

        private void CreateOpenBuildStack(ref RivalsGameState gameState, RivalsThemeSetDefinition themesetDefinition, RivalsCardDefinitions cardDefinitions, GameInformation gameInfo)
        {
            // Open build stacks exist only in the theme set mode; in any other mode
            // OpenBuildStacks is left as it was.
            if (gameInfo.SelectedGameMode != RivalsGameMode.ThemeSets)
            {
                return;
            }
            var selectedThemeSet = gameInfo.SelectedThemeSet1;
            var targetThemeSet = themesetDefinition.ThemeSets[selectedThemeSet];

            if (targetThemeSet == null)
            {
                Debug.LogErrorFormat("Can't create open build stacks: No theme set definition found.");
            }

            // A new dictionary replaces any earlier one. Cards from the open list come first, then
            // the duel-excluded open list, and all of them go to stacks keyed by card id.
            gameState.OpenBuildStacks = new Dictionary<RivalsCardIds, RivalsCardStack>();
            var openBuildCards = new List<ThemeCardDefinition>();
            openBuildCards.AddRange(targetThemeSet.OpenCardList);
            openBuildCards.AddRange(targetThemeSet.OpenCardExcludedDuelList);

            foreach (var themeDef in openBuildCards)
            {
                AddCardFromThemeDefinitionToOpenBuildStack(ref gameState.OpenBuildStacks, cardDefinitions, themeDef, selectedThemeSet);
            }
            
        }

        /// <summary>
        /// Adds one card to the open build stack for its card id, creating that stack on first use.
        /// </summary>
        private void AddCardFromThemeDefinitionToOpenBuildStack(ref Dictionary<RivalsCardIds, RivalsCardStack> openBuildStacks, RivalsCardDefinitions cardDefinitions, ThemeCardDefinition themeDef, RivalsThemeSetTypes targetThemeSet)
        {
            if (!cardDefinitions.Cards.ContainsKey(themeDef.Id))
            {
                Debug.LogErrorFormat("Could not find card with id: '{0}'", themeDef.Id);
                return;
            }

            var card = cardDefinitions.Cards[themeDef.Id];

            var stackType = StackType.OpenBuildStack;

            // TargetStack is set before the copy below is taken, so the copy also carries
            // OpenBuildStack.
            themeDef.TargetStack = stackType;

            var cardData = RivalsGameCardState.CreateEmpty();
            // Unlike the other helpers, this stores a Copy of the theme definition before setting
            // its ThemeSet.
            cardData.CardData.ThemeCardDefinition = themeDef.Copy();
            cardData.CardData.ThemeCardDefinition.ThemeSet = targetThemeSet;

            // The first card with a given id creates its stack; later entries with the same id
            // append to it. Example: two entries for one id give one stack holding two cards.
            if (!openBuildStacks.ContainsKey(themeDef.Id))
            {
                var newCardStack = new RivalsCardStack
                {
                    StackType = stackType,
                    ThemeSet = targetThemeSet,
                    Cards = new List<RivalsGameCardState>()
                };

                openBuildStacks.Add(themeDef.Id, newCardStack);
            }

            openBuildStacks[themeDef.Id].Cards.Add(cardData);
        }

        /// <summary>
        /// Builds the basic draw deck and up to three theme decks, splits each into the configured
        /// number of unshuffled stacks, then lays them out in one row.
        /// </summary>
        private void CreateDrawStacks(ref RivalsGameState gameState, RivalsThemeSetDefinition themesetDefinition, RivalsCardDefinitions cardDefinitions, GameInformation gameInfo)
        {
            var basicDrawCardStack = GetBasicDrawStackData(gameState, themesetDefinition, cardDefinitions);

            // Unused or non-era slots come back as null from GetThemeDrawStackData.
            var themeSet1Stack = GetThemeDrawStackData(gameState, themesetDefinition, cardDefinitions, gameInfo.SelectedThemeSet1);
            var themeSet2Stack = GetThemeDrawStackData(gameState, themesetDefinition, cardDefinitions, gameInfo.SelectedThemeSet2);
            var themeSet3Stack = GetThemeDrawStackData(gameState, themesetDefinition, cardDefinitions, gameInfo.SelectedThemeSet3);

            var stacksBase = BaseShuffleDeckRule.CreateNonShuffledStacks(gameState.DrawStacksAmountBase, basicDrawCardStack);
            var stacksTheme1 = BaseShuffleDeckRule.CreateNonShuffledStacks(gameState.DrawStacksAmountTheme1, themeSet1Stack);
            var stacksTheme2 = BaseShuffleDeckRule.CreateNonShuffledStacks(gameState.DrawStacksAmountTheme2, themeSet2Stack);
            var stacksTheme3 = BaseShuffleDeckRule.CreateNonShuffledStacks(gameState.DrawStacksAmountTheme3, themeSet3Stack);

            var stackList = new List<RivalsCardStack>();
            stackList.AddRange(stacksBase);
            stackList.AddRange(stacksTheme1);
            stackList.AddRange(stacksTheme2);
            stackList.AddRange(stacksTheme3);

            // Cleared so a rerun replaces the draw stacks rather than appending to them.
            gameState.DrawStacks.Clear();

            // Initial sorting
            for ( var i = 0; i < stackList.Count; i++)
            {
                // Positions here are zero-based, unlike the build stacks: base stacks come first,
                // then theme 1, 2 and 3. Example: two base stacks and one theme-1 stack get X = 0,
                // 1, 2.
                stackList[i].GridPosition = CardGridPosition.CreateEmpty();
                stackList[i].GridPosition.PositionX = i;
                gameState.DrawStacks.Add(stackList[i]);
            }
        }

        /// <summary>
        /// Returns the basic set's draw cards as one stack, adding the duel-excluded cards when
        /// moon cards are enabled; it returns null if the set has no definition.
        /// </summary>
        private RivalsCardStack GetBasicDrawStackData(RivalsGameState gameState, RivalsThemeSetDefinition themesetDefinition, RivalsCardDefinitions cardDefinitions)
        {
            // Create empty Stack
            var selectedThemeSet = RivalsThemeSetTypes.BasicSet;
            var stackType = StackType.DrawStack;

            var basicDrawCardStack = new RivalsCardStack
            {
                StackType = stackType,
                ThemeSet = selectedThemeSet,
                Cards = new List<RivalsGameCardState>()
            };

            var targetThemeSet = themesetDefinition.ThemeSets[selectedThemeSet];

            if (targetThemeSet == null)
            {
                Debug.LogErrorFormat("Can't create draw stacks: No theme set definition found.");
                return null;
            }

            var basicCards = targetThemeSet.CardList;

            // Add cards to basic deck
            foreach (var themeDef in basicCards)
            {
                AddCardFromThemeDefinitionToList(cardDefinitions, basicDrawCardStack.Cards, themeDef, selectedThemeSet);
            }

            // The moon-card flag decides whether the duel-excluded list joins the basic deck.
            if (gameState.UseMoonCards)
            {
                var moonCards = targetThemeSet.CardExcludedDuelList;

                // Add moon cards to basic deck
                foreach (var themeDef in moonCards)
                {
                    AddCardFromThemeDefinitionToList(cardDefinitions, basicDrawCardStack.Cards, themeDef, selectedThemeSet);
                }
            }

            return basicDrawCardStack;
        }

        private RivalsCardStack GetThemeDrawStackData(RivalsGameState gameState, RivalsThemeSetDefinition themesetDefinition, RivalsCardDefinitions cardDefinitions, RivalsThemeSetTypes targetThemeSet)
        {
            // Only the nine era themes build a draw deck; None and the basic sets return null.
            if (!IsRealThemeSet(targetThemeSet))
            {
                return null;
            }
            var stackType = StackType.DrawStack;

            var themeDrawCardStack = new RivalsCardStack
            {
                StackType = stackType,
                ThemeSet = targetThemeSet,
                Cards = new List<RivalsGameCardState>()
            };

            var targetThemeSetDef = themesetDefinition.ThemeSets[targetThemeSet];

            if (targetThemeSetDef == null)
            {
                Debug.LogErrorFormat("Can't create draw stacks: No theme set definition found.");
                return null;
            }

            var themeCards = targetThemeSetDef.CardList;

            // Add cards to theme deck
            foreach (var themeDef in themeCards)
            {
                AddCardFromThemeDefinitionToList(cardDefinitions, themeDrawCardStack.Cards, themeDef, targetThemeSet);
            }
            // The moon-card flag picks the second list: with moon cards the duel-excluded list is
            // added, and without them the theme's open cards go into its draw deck instead.
            if (gameState.UseMoonCards)
            {
                themeCards = targetThemeSetDef.CardExcludedDuelList;

                // Add moon cards to theme deck
                foreach (var themeDef in themeCards)
                {
                    AddCardFromThemeDefinitionToList(cardDefinitions, themeDrawCardStack.Cards, themeDef, targetThemeSet);
                }
            }
            else
            {
                // Add Open cards to theme deck
                themeCards = targetThemeSetDef.OpenCardList;
                foreach (var themeDef in themeCards)
                {
                    AddCardFromThemeDefinitionToList(cardDefinitions, themeDrawCardStack.Cards, themeDef, targetThemeSet);
                }
            }
            return themeDrawCardStack;
        }

        /// <summary>
        /// Wraps one theme definition in a new card state, tagged with the given theme set and the
        /// stack type from its card definition; unknown ids are logged and skipped.
        /// </summary>
        private void AddCardFromThemeDefinitionToList(RivalsCardDefinitions cardDefinitions, List<RivalsGameCardState> cards, ThemeCardDefinition themeDef, RivalsThemeSetTypes targetThemeSet)
        {
            if (!cardDefinitions.Cards.ContainsKey(themeDef.Id))
            {
                Debug.LogErrorFormat("Could not find card with id: '{0}'", themeDef.Id);
                return;
            }

            var card = cardDefinitions.Cards[themeDef.Id];
            themeDef.TargetStack = card.GetStackType();

            var cardData = RivalsGameCardState.CreateEmpty();
            // No Copy is taken here, unlike in the open build helper, and ThemeSet is then set
            // through the stored definition.
            cardData.CardData.ThemeCardDefinition = themeDef;
            cardData.CardData.ThemeCardDefinition.ThemeSet = targetThemeSet;
            cards.Add(cardData);
        }

        /// <summary>
        /// Collects event cards from the basic set and each selected theme slot, plus their
        /// duel-excluded event cards when moon cards are on, into one list.
        /// </summary>
        private void CreateEventCardStack(ref RivalsGameState gameState, RivalsThemeSetDefinition themesetDefinition, RivalsCardDefinitions cardDefinitions, GameInformation gameInfo)
        {
            var stackType = StackType.EventStack;

            var targetStack = new RivalsCardStack
            {
                StackType = stackType,
                ThemeSet = RivalsThemeSetTypes.BasicSet,
                Cards = new List<RivalsGameCardState>()
            };

            // Add base deck event deck + Themedecks event decks
            var themeSets = new List<RivalsThemeSetTypes>();
            // The basic set is always first, so its event cards precede theme cards in the
            // collected list.
            themeSets.Add(RivalsThemeSetTypes.BasicSet);
            if (gameInfo.SelectedThemeSet1 != RivalsThemeSetTypes.None)
            {
                themeSets.Add(gameInfo.SelectedThemeSet1);
            }
            if (gameInfo.SelectedThemeSet2 != RivalsThemeSetTypes.None)
            {
                themeSets.Add(gameInfo.SelectedThemeSet2);
            }
            if (gameInfo.SelectedThemeSet3 != RivalsThemeSetTypes.None)
            {
                themeSets.Add(gameInfo.SelectedThemeSet3);
            }

            foreach (var selectedThemeSet in themeSets)
            {
                var targetThemeSet = themesetDefinition.ThemeSets[selectedThemeSet];

                if (targetThemeSet == null)
                {
                    Debug.LogErrorFormat("Can't create event stack: No theme set definition found.");
                    // A missing definition for any set ends the method early, leaving EventStack
                    // and ScenarioEventCards unchanged.
                    return;
                }

                var eventCards = targetThemeSet.CardEventList;

                // Add base deck event cards
                foreach (var themeDef in eventCards)
                {
                    AddCardFromThemeDefinitionToList(cardDefinitions, targetStack.Cards, themeDef, selectedThemeSet);
                }
                if (gameState.UseMoonCards)
                {
                    var moonCards = targetThemeSet.CardEventExcludedDuelList;

                    // Add theme moon cards to event cards
                    foreach (var themeDef in moonCards)
                    {
                        AddCardFromThemeDefinitionToList(cardDefinitions, targetStack.Cards, themeDef, selectedThemeSet);
                    }
                }
            }

            // The live event stack starts empty; the collected cards are handed to
            // ScenarioEventCards instead.
            gameState.EventStack.Cards = new List<RivalsGameCardState>();
            gameState.ScenarioEventCards.Cards = targetStack.Cards;
        }

        /// <summary>
        /// The discard pile always starts empty and is tagged with the basic set.
        /// </summary>
        private void CreateDiscardStack(ref RivalsGameState gameState)
        {
            gameState.DiscardStack = new RivalsCardStack
            {
                StackType = StackType.DiscardStack,
                ThemeSet = RivalsThemeSetTypes.BasicSet,
                Cards = new List<RivalsGameCardState>()
            };
        }

        protected override GameType GetGameType()
        {
            return GameType.Rivals;
        }

        /// <summary>
        /// Builds the single AI opponent for a two-player match, at the index opposite the local
        /// player (local 0 gives opponent 1, anything else gives 0).
        /// </summary>
        protected override void CreateAIPlayer(PlayerDetails player, Common.GameLogic.GameLogic gameLogic, bool asResumedGameState, bool IsTutorial)
        {
            var thisPlayersIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            var otherPlayersIndex = thisPlayersIndex == 0 ? 1 : 0;

            PlayerDetails details;
            var playerDetails = PlayerCollection.Instance.PlayersInCurrentGame;
            // A player already registered at that index is reused; otherwise a random AI template
            // is taken and given that index.
            if (playerDetails.ContainsKey(otherPlayersIndex))
            {
                details = playerDetails[otherPlayersIndex];
            }
            else
            {
                var randomPlayerIndex = UnityEngine.Random.Range(0, PlayerCollection.Instance.AIplayerTemplates.Count);
                details = PlayerCollection.Instance.AIplayerTemplates[randomPlayerIndex];
                details.Index = otherPlayersIndex;
                // A new AI is registered and its id inserted into the sorted id list at its index,
                // so list position matches player index.
                PlayerCollection.Instance.AddPlayer(details);
                ScenarioSetupComponent.Instance.GameInfo.SortedPlayerIds.Insert(otherPlayersIndex, details.Id);
            }
            var commId = details.Id;

            // A resumed game state already holds this player, so the player is created in the
            // logic only for a new game; the connection is attached in both cases.
            if (!asResumedGameState)
            {
                gameLogic.CreateNewPlayer(commId, otherPlayersIndex, PlayerType.PermanentAI, AIDifficulty.Normal);
            }

            // The AI talks to the game logic through a local transport rather than over the
            // network.
            PlayerConnection.CreateAndAttach(commId, 
                new LocalPlayerConnectionTransport(), 
                new RivalsAIPlayerController(), 
                gameLogic);
        }

        /// <summary>
        /// Network AI players are not created in this mode.
        /// </summary>
        protected override void CreateNetworkAiPlayer(Common.GameLogic.GameLogic gameLogic, string communicationId, int index, bool asResumedGameState, AIDifficulty aiDifficulty)
        {
            return;
        }

        /// <summary>
        /// Returns null when no server component is set. isServer is only ever set to true here,
        /// never reset.
        /// </summary>
        protected override Common.GameLogic.GameLogic CreateGameLogic(CommonGameState gameState, bool asResumedGameState)
        {
            if (RivalsServer != null)
            {
                var gameLogic = RivalsServer.CreateNewServer(gameState, asResumedGameState);

                if (ShouldBeAServer(gameLogic))
                {
                    isServer = true;
                }

                return gameLogic;
            }
            return null;
        }

        /// <summary>
        /// The local player at index 0 takes the server role; every other index is a client.
        /// </summary>
        protected bool ShouldBeAServer(Common.GameLogic.GameLogic gameLogic)
        {

            // First player on the list is always the server.
            if (CommonNetworking.Instance.LocalPlayer.Details.Index == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first kicked id is considered; there is no AI replacement, and the game ends
        /// instead.
        /// </summary>
        public override void ReplaceNetworkPlayerWithAIPlayer(List<string> kickedPlayerIds)
        {
            if (kickedPlayerIds.Count <= 0)
                return;

            var playersList = new List<PlayerDetails>(PlayerCollection.Instance.PlayersInCurrentGame.Values);
            var oppponentIndex = -1;
            // The loop keeps the index of the last player whose id differs from the kicked one,
            // which in a two-player match is the remaining opponent, and passes that index to
            // EndGame.
            foreach (var player in playersList)
            {
                if (kickedPlayerIds[0] == player.Id)
                    continue;

                oppponentIndex = player.Index;
            }

            if (oppponentIndex >= 0)
            {
                RivalsGameEndHandler.Instance.EndGame(oppponentIndex, false);
            }
        }

        protected override void ConfigureGame(CommonGameState gameState, GameInformation gameInfo)
        {
            // The seed is the game time truncated to an int, so for example 3.7 seconds gives seed
            // 3.
            var rng = gameState.CreateRNG((int)Time.time);

            var myPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            var opponentId = new List<string>(gameInfo.SortedPlayerIds);
            // The local id is removed once, so colours are generated only for the other players'
            // ids.
            opponentId.Remove(myPlayerId);

            var createdPlayerColors = ColorHelper.GenerateSinglePlayerColors((FastRandom)rng, opponentId);
            gameState.ColorIdByPlayerId = createdPlayerColors;
        }

        protected override void PrepareResumedGameState(CommonGameState gameState)
        {
            // A resumed state needs the principality view rebuilt from the saved state before the
            // player frames are ordered.
            RivalsPrincipalitysComponent.Instance.LoadFromGame(gameState.RivalsGameState);
            RivalsPlayerFrameControlComponent.Instance.PlayerFrameOrderSetup(gameState);
        }

        protected override void SetStartPlayer(CommonGameState gameState)
        {
        }

        protected override void RegisterOnNewGameStarted()
        {
            // OnGameStarted is called whenever the start-game action is played, with this
            // component as the subscription owner.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_StartGame), this, OnGameStarted);
        }
        #region Theme Combinations
        /// <summary>
        /// Returns true for exactly the nine era theme types listed; the draw deck builder uses it
        /// to skip None and the basic sets.
        /// </summary>
        public static bool IsRealThemeSet(RivalsThemeSetTypes themeType)
        {
            if (themeType == RivalsThemeSetTypes.EraOfBarbarians ||
                themeType == RivalsThemeSetTypes.EraOfExplorers ||
                themeType == RivalsThemeSetTypes.EraOfGold ||
                themeType == RivalsThemeSetTypes.EraOfIntrigue ||
                themeType == RivalsThemeSetTypes.EraOfMerchantPrinces ||
                themeType == RivalsThemeSetTypes.EraOfProgress ||
                themeType == RivalsThemeSetTypes.EraOfProsperity ||
                themeType == RivalsThemeSetTypes.EraOfSages ||
                themeType == RivalsThemeSetTypes.EraOfTurmoil)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Assigns communication ids per player: permanent AI players get a fixed id, and every
        /// other player whose id differs from the logged-in user's is given the logged-in user's
        /// id.
        /// </summary>
        protected override void ReplaceHumanCommunicationId(CommonGameState gameState)
        {
            foreach (var commonPlayer in gameState.CommonPlayerStates)
            {
                var playerState = commonPlayer;
                // The matching rivals player is found by the same Id as the common player state.
                var rivalsPlayer = gameState.RivalsGameState.PlayerState.Find(p => p.Id == playerState.Id);
                if (rivalsPlayer.PlayerType == PlayerType.PermanentAI)
                {
                    commonPlayer.CommunicationId = "Candamir";
                }
                else if (CommonNetworking.Instance.LocalPlayer.LoggedInUserId != playerState.CommunicationId)
                {
                    playerState.CommunicationId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
                }
            }
        }
        #endregion
    }
}
