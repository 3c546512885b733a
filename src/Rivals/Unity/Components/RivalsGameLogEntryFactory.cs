/*
 * Turns one recorded game action into the list of game log entries shown to the players. Initalize
 * loads the set of actions to hide and registers one generator per action id. After that,
 * CreateGameLogEntries stores the game state and action state in static fields, picks the
 * generator for the action's id and lets it read those fields to build localized text through
 * GameLogStringBuilder. Most generators pass their builders to CreateEntriesFromLogString.
 * Resource amounts are tallied in a shared static dictionary and rendered as coloured rich-text
 * snippets by BuildResourceStringFromTempResourceDict. Opponents and per-player entries use only
 * the player slots 0 and 1, so the code assumes a two-player match.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

using UnityGameBase.Core.Globalization;

using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.UI;
using Cyrevio.Unity.Components;

using Common.GameLogic.Model;
using Common.GameLogic;
using Common.Net;
using Common.Unity;
using Common.Unity.UI.SocialLog;
using Common.Unity.GameLog;

using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.Unity.Components 
{
	/// <summary>
	/// Each instance holds its own registry of generators, but the state the generators read is
	/// static. Every instance therefore sees the game state and action state of the most recent
	/// CreateGameLogEntries call made on any instance.
	/// </summary>
	public class RivalsGameLogEntryFactory
	{
        /// <summary>
        /// Font sizes written into the rich-text size tag around each resource amount.
        /// BuildResourceStringFromTempResourceDict uses the desktop value when GameRoot.IsDesktop()
        /// is true and the mobile value otherwise.
        /// </summary>
        private const int FONTSIZE_DESKTOP = 12;
        private const int FONTSIZE_MOBILE = 32;


        /// <summary>
        /// Signature of every registered generator. It takes no arguments and reads the current
        /// action from the static actionState and commonGameState fields, so those fields must be
        /// set before a generator runs.
        /// </summary>
        private delegate List<GameLogEntryConfiguration> CreateGamelogsDelegate();
        /// <summary>
        /// Action currently being logged. It is set at the start of CreateGameLogEntries and read
        /// by the generators and by the static name and dice helpers. Because it is static, it
        /// still holds the last logged action after the call returns.
        /// </summary>
        private static CommonGameActionState actionState;
        /// <summary>
        /// Game state paired with actionState. It supplies principalities, match state,
        /// intermediate state and player states. The BuildResourceString overloads that look cards
        /// up by grid position read the principality from here.
        /// </summary>
        private static CommonGameState commonGameState;

        /// <summary>
        /// Action ids whose log output is suppressed, filled in Initalize. CreateGameLogEntries
        /// checks this list before the generator lookup, so an id listed here produces no entry
        /// even if a generator is registered for it.
        /// </summary>
        private List<RivalsGameActionId> inactiveActions = new List<RivalsGameActionId>();

        /// <summary>
        /// Maps each action id to its generator and is filled once in FillLogEntryGenerator. Ids
        /// missing from it fall back to DefaultActionLogGenerator. Many ids share
        /// GenericActionPlayerNameGenerator or DefaultActivePlayerActionLogGenerator because their
        /// text needs only a player's name, while the text key still comes from the id itself.
        /// </summary>
        Dictionary<RivalsGameActionId, CreateGamelogsDelegate> gameLogEntryGenerators =
            new Dictionary<RivalsGameActionId, CreateGamelogsDelegate>();

        public RivalsGameLogEntryFactory()
        {
        }

        /// <summary>
        /// Must run once before CreateGameLogEntries; without it the registry is empty and every
        /// action falls back to the plain default text. A second call would register the same keys
        /// again, and Dictionary.Add throws ArgumentException on a duplicate key.
        /// </summary>
        public void Initalize()
        {
            // The serializer supplies the stored entry whose InactiveActions lists the hidden ids.
            // They are appended to inactiveActions, and the list is not cleared first.
            RivalsGameLogEntry inactiveActionEntry = RivalsGameLogSerializer.LoadFromGame();

            foreach (RivalsGameActionId actionId in inactiveActionEntry.InactiveActions)
            {
                inactiveActions.Add(actionId);
            }

            // Registration comes after loading the hidden ids, but the order does not matter: the
            // hidden list is consulted at lookup time, not here.
            FillLogEntryGenerator();
        }

        /// <summary>
        /// Registers the generators. Each id may appear only once, because Dictionary.Add throws on
        /// a duplicate. An id without a line here still produces one entry through
        /// DefaultActionLogGenerator, holding the text of its own localization key without
        /// parameters.
        /// </summary>
        private void FillLogEntryGenerator()
        {
            // Basic Actions
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_RollDice, RollDiceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_SetStartPlayer, StartPlayerLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_GameEnd, GameEndLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_SelectResourcesForBuild, BuildActionLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_NextPlayer, PlayerEndsRoundLogGenerator);
            // Ending a turn needs only the acting player's name, so it uses the shared generic
            // generator. Its text key is still derived from Base_TurnFinished by
            // GetCurrentActionString.
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_TurnFinished, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ProvideTradeAdvantage, ProvideTradeAdvantageLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ProvideStrengthAdvantage, ProvideStrengthAdvantageLogGenerator);

            // Basic Action: Swap Hand Card
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_SwapHandCardStackSearch, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_SwapHandCardDrawFromStack, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_SkipSwapACard, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_SwapHandCardDropToStack, GenericActionPlayerNameGenerator);

            // Basic Action: Discard & Draw
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_DiscardACard, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_DrawACard, GenericActionPlayerNameGenerator);

            // Dice Roll Effects
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_HandoverResourcesToRobber, RobberLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_BuildRegions, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ResourceDistribution, ResourceDistributionLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ChooseAResource, ChooseAResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_MarketplaceBonusResource, MarketplaceResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_BonusResourcesAfterPlentifulHarvest, BonusGoldForPlentifulHarvestLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_DiceEventTradeAdvancePayResources, TradeAdvantageStealResourceGenerator);

            // Common Actions/State
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_SwapHandCardPayResourcesForStackSearch, ResourcesForStackSearchLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_CelebrationResourceChoice, CelebrationResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_TradeResource, TradeResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ActiveSkillLargeTradeShip, LargeTradeShipLogGenerator);

            // Action Cards
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ActionCardBrigitta, ActionCardBrigittaGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ActionCardScout, ActionCardScoutLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ActionCardRelocation, ActionCardRelocationLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ActionCardMerchantCaravan, ActionCardMerchantCaravanLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_ActionCardGoldsmith, ActionCardGoldsmithLogGenerator);

            // Event Cards
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_DiceEventDrawEventCard, EventCardDrawnGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_EventCardYearOfPlentyGainResource, EventCardYearOfPlentyLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_EventCardTravelingMerchant, EventCardTravelingMerchantLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_EventCardInventionGainResources, EventCardInventionLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_EventCardFraternalFeudsSelectCards, EventCardFraternalFeudsLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_EventCardFeudSelectPossibleBuildings, EventCardFeudPossibleBuildingsLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Base_EventCardFeudSelectBuilding, EventCardFeudSelectedLogGenerator);

            // FC
            gameLogEntryGenerators.Add(RivalsGameActionId.FC_DrawStartCard, GenericActionPlayerNameGenerator);

            // THEMES
            // Theme*
            gameLogEntryGenerators.Add(RivalsGameActionId.Theme_DiscardBoardCard, DiscardBoardCardGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Theme_OnBuild_DestroyShip, PirateShipLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Theme_DrawStartCardStackSearch, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Theme_RearrangeRegions, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Theme_OnBuild_DrawStackSearchSelectCard, GenericActionPlayerNameGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.Theme_OnBuild_GainResources, OnBuildGainResourceLogGenerator);

            // Theme EOG
            gameLogEntryGenerators.Add(RivalsGameActionId.Theme_ActionCardBrigandsSelectResourcePay, ActionCardEOGBrigandsPayLogGenerator);


            // Expansion One:
            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_ActionCardBenjamin, EOPBenjaminResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_ActionCardMineralMining, EOPMineralMiningResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_ActionCardThreeFieldSystem, EOPThreeFieldSystemResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_ActionCardDoctor, EOPDoctorResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_BuildingCardPharmacy, EOPPharmacyResourceLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_ActionCardGuido, ActionCardEOPGuidoLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_ActionCardGustav, ActionCardEOPGustavLogGenerator);

            gameLogEntryGenerators.Add(RivalsGameActionId.EOP_EventCardPlague, EOP_EventcardPlagueLogGenerator);


            // Expansion Two:
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardReiner, GenericActionPlayerNameGenerator);
            // The Enter steps of these expansion cards log only the acting player's name under the
            // key for their own id. The later define, gain and pay steps add the opponent and the
            // resources.
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardMerchantEnter, DefaultActivePlayerActionLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardMerchantDefineResources, EOGActionCardMerchantDefineResourcesLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardMerchantGainResources, EOGActionCardMerchantGainResourcesLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardMerchantPayResources, EOGActionCardMerchantPayResourcesLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardMerchantStoreResources, EOGActionCardMerchantStoreResourcesLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardTradeMasterEnter, DefaultActivePlayerActionLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardTradeMasterGainResources, EOGActionCardTradeMasterGainResourcesLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardTradeMasterPayResources, EOGActionCardTradeMasterPayResourcesLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActionCardGudrunGain, EOGActionCardGudrunGainLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_EventCardGiftForThePrinceGain, EOG_EventCardGiftForThePrinceLogGenerator);

            // Expansion Two:
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_ActiveSkillMintTradeGold, EOG_MintLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOG_GoldCacheDistributeGold, EOGGoldCacheResourceLogGenerator);

            // Expansion Three
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardVoyageOfPlunderEnter, DefaultActivePlayerActionLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardVoyageOfPlunderGainResources, EOTActionCardVoyageOfPlunderGainResourcesLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardVoyageOfPlunderPayResources, EOTActionCardVoyageOfPlunderPayResourcesLogGenerator);

            // The generator registered here can return an empty list, and in that case nothing is
            // logged for the action.
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ProtectionAgainstActionCards, ProtectionAgainstEOTActionCardsLogGenerator);

            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardTraitorEnter, ActionCardEOTTraitorEnterLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardTraitorStealCard, ActionCardEOTTraitorLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardArcherEnter, ActionCardEOTArcherEnterLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardArcherDiscardUnit, ActionCardEOTArcherDiscardUnitLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardArsonistEnter, ActionCardEOTArsonistEnterLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardArsonistDiscardBuilding, ActionCardEOTArsonistDiscardBuildingLogGenerator);

            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_EventCardRiots, EOT_EventCardRiotsLogGenerator);

            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_ActionCardSebastian, EOT_ActionCardSebastianLogGenerator);

            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_Irmgard, EOT_IrmgardLogGenerator);

            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_BuildingCardTitheBarn, EOT_TitheBarnLogGenerator);
            gameLogEntryGenerators.Add(RivalsGameActionId.EOT_BuildingCardChapel, EOT_ChapelLogGenerator);
        }
        /// <summary>
        /// Entry point for one action. It stores both states in the static fields first, because
        /// every generator and helper reads them instead of taking parameters. It returns an empty
        /// list for hidden actions and a single default entry for ids without a generator.
        /// Otherwise it returns the generator's entries, and any entry that got no colour is given
        /// the default player colour.
        /// </summary>
        public List<GameLogEntryConfiguration> CreateGameLogEntries(CommonGameState inputGameState, CommonGameActionState inputActionState)
        {
            commonGameState = inputGameState;
            actionState = inputActionState;

            List<GameLogEntryConfiguration> entially = new List<GameLogEntryConfiguration>();
            // RivalsActionId is nullable, and .Value throws InvalidOperationException when it has
            // no value. Only actions that carry a rivals action id can be passed in.
            RivalsGameActionId id = inputActionState.CommonActionId.RivalsActionId.Value;

            // skip the inactive action
            if (inactiveActions.Contains(id))
            {
                // A hidden action yields an empty, not null, list, so callers can iterate the
                // result without a check.
                return entially;
            }

            if (!gameLogEntryGenerators.ContainsKey(id))
            {
                // This path returns before the colour loop below, so the default entry keeps
                // whatever colour a new GameLogEntryConfiguration starts with.
                return DefaultActionLogGenerator();
            }

            // The generator reads the static fields set above. Some generators return an empty
            // list, and then the loop below does nothing and no entry is shown.
            entially = gameLogEntryGenerators[id]();

            // just in case that no colour was set, assign the default player color
            foreach (GameLogEntryConfiguration entriy in entially)
            {
                // Entries given a custom colour keep it. Examples are the advantage, start player,
                // trade advantage steal and resource distribution entries. All other entries get
                // the default colour computed from the same action and game state.
                if (entriy.playerColor == null)
                {
                    entriy.playerColor = GameLog.GetPlayerDefaultColor(actionState, commonGameState, true);
                }
            }

            return entially;
        }

        /// <summary>
        /// Builds the localization key for the action being logged by joining "rivals_gamelog_",
        /// the name of the action id and the optional argument, which goes at the end. For
        /// Base_RollDice with no argument the key is "rivals_gamelog_Base_RollDice". Hard-coded
        /// keys elsewhere, such as "rivals_gamelog_Base_ProvideTradeAdvantage_reset", follow the
        /// same pattern but are written out in full.
        /// </summary>
        static private LString GetCurrentActionString(string prefix = "")
        {
            LString gamelogText = new LString("rivals_gamelog_" + actionState.CommonActionId.RivalsActionId.ToString() + prefix);
            return gamelogText;
        }

        /// <summary>
        /// Picks the almanac page key for a newly built card so the log entry can link to it. Cards
        /// of one family share a key; for example, all six ships map to "almanac_212". Any card not
        /// listed returns an empty string, which BuildActionLogGenerator still assigns as the
        /// entry's almanac id.
        /// </summary>
        private string GetBuiltCardAlmanacEntry(RivalsCardIds cardDefinition)
        {
            switch (cardDefinition)
            {
                // Common production basic (does not count for large trade ship or oil mill)
                case RivalsCardIds.IronFoundry:
                case RivalsCardIds.GrainMill:
                case RivalsCardIds.LumberCamp:
                case RivalsCardIds.WeaversShop:
                case RivalsCardIds.BrickFactory:
                    return "almanac_206";

                // ParishHall
                case RivalsCardIds.ParishHall:
                    return "almanac_207";

                // Abbey
                case RivalsCardIds.Abbey:
                    return "almanac_208";

                // Storehouse
                case RivalsCardIds.Storehouse:
                    return "almanac_209";

                // Marketplace
                case RivalsCardIds.Marketplace:
                    return "almanac_210";

                //TollBridge
                case RivalsCardIds.TollBridge:
                    return "almanac_211";

                // Harbour
                case RivalsCardIds.OreShip:
                case RivalsCardIds.GrainShip:
                case RivalsCardIds.GoldShip:
                case RivalsCardIds.LumberShip:
                case RivalsCardIds.BrickShip:
                case RivalsCardIds.WoolShip:
                    return "almanac_212";

                // Special Character Cards
                case RivalsCardIds.Austin:
                case RivalsCardIds.Candamir:
                case RivalsCardIds.Harald:
                case RivalsCardIds.Inga:
                case RivalsCardIds.Osmund:
                case RivalsCardIds.Siglind:
                    return "almanac_213";

                // LargeTradeShie
                case RivalsCardIds.LargeTradeShip:
                    return "almanac_214";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same kind of mapping as GetBuiltCardAlmanacEntry, but for drawn event cards, and used
        /// only by EventCardDrawnGenerator. Each listed event card has its own key, and unlisted
        /// ones get an empty string.
        /// </summary>
        private string GetEventCardAlmanacEntry(RivalsCardIds cardDefinition)
        {
            switch (cardDefinition)
            {
                // Almanac_215
                case RivalsCardIds.FraternalFeuds:
                    return "almanac_215";

                // Almanac_216
                // Invention
                case RivalsCardIds.Invention:
                    return "almanac_216";

                // Almanac_217
                case RivalsCardIds.YearOfPlenty:
                    return "almanac_217";

                // Almanac_218
                case RivalsCardIds.TravelingMerchant:
                    return "almanac_218";

                // Almanac_219
                case RivalsCardIds.Feud:
                    return "almanac_219";

                // Almanac_220
                case RivalsCardIds.Yule:
                    return "almanac_220";

                // Almanac_221
                case RivalsCardIds.TradeShipsRace:
                    return "almanac_221";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Turns builders into entries by copying each builder's formatted text and almanac id into
        /// a new entry. Null builders are skipped, so the result can be shorter than the input
        /// list. When customColor is given, every entry gets it. Otherwise the colour stays unset
        /// and CreateGameLogEntries fills in the default player colour afterwards.
        /// </summary>
        static private List<GameLogEntryConfiguration> CreateEntriesFromLogString(List<GameLogStringBuilder> logStringBuilders, Color? customColor = null)
        {
            List<GameLogEntryConfiguration> entries = new List<GameLogEntryConfiguration>();

            foreach (GameLogStringBuilder builder in logStringBuilders)
            {
                if (builder == null)
                {
                    continue;
                }

                GameLogEntryConfiguration entry = new GameLogEntryConfiguration();
                // Several builders receive methods such as ActionPlayerName rather than strings.
                // Formatting happens here, while the static state still belongs to the current
                // action, so those parameters resolve against the right action whenever the
                // builder evaluates them.
                entry.text = builder.ToString();
                entry.almanacEntryId = builder.AlmanacEntryId;

                // A null customColor means "no override". The entry's colour is then left for the
                // default fill rather than set to null explicitly.
                if (customColor != null)
                {
                    entry.playerColor = customColor;
                }

                entries.Add(entry);
            }

            return entries;
        }

        /// <summary>
        /// Fallback for action ids without a registered generator. It builds one entry whose text
        /// is the localized string for the action's key, with no parameters, no almanac id and no
        /// colour set.
        /// </summary>
        private List<GameLogEntryConfiguration> DefaultActionLogGenerator()
        {
            List<GameLogEntryConfiguration> entially = new List<GameLogEntryConfiguration>();

            GameLogEntryConfiguration entry = new GameLogEntryConfiguration();
            entry.text = GetCurrentActionString();

            entially.Add(entry);

            return entially;
        }

        /// <summary>
        /// Logs only the acting player's name under the current action's key. The Enter steps of
        /// several expansion action cards use it.
        /// </summary>
        private List<GameLogEntryConfiguration> DefaultActivePlayerActionLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = CreateStringBuilderForActivePlayer();
            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Starts a builder whose first parameter is the player from actionState, not the active
        /// player of the match state. CreateLogGeneratorForResourceExchangeAction appends the
        /// opponent and the resources to it.
        /// </summary>
        private GameLogStringBuilder CreateStringBuilderForActivePlayer()
        {
            GameLogStringBuilder activePlayerLogBuilder = new GameLogStringBuilder(GetCurrentActionString());
            activePlayerLogBuilder.AddParam(ActionPlayerName);
            return activePlayerLogBuilder;
        }

        /// <summary>
        /// Chooses between two texts. When the action has no target fields, a fixed key says the
        /// player lost nothing. Otherwise the current key is filled with the player's name and the
        /// resources recorded in GamelogData.RobbedResources. Both branches name the acting player
        /// and build the entry directly, leaving its colour to the default fill.
        /// </summary>
        private List<GameLogEntryConfiguration> RobberLogGenerator()
        {
            List<GameLogEntryConfiguration> entially = new List<GameLogEntryConfiguration>();
            GameLogEntryConfiguration entry = new GameLogEntryConfiguration();

            // A null TargetFields list, not an empty one, is what selects the "no resources lost"
            // text.
            if (actionState.RivalsGameActionState.TargetFields == null)
            {
                int playerId = actionState.PlayerId.Value;
                GameLogStringBuilder logStringBuilder = new GameLogStringBuilder("rivals_gamelog_Base_HandoverResourcesToRobberNoResourcesLost");
                logStringBuilder.AddParam(PlayerNameById(playerId));
                entry.text = logStringBuilder.ToString();
                entially.Add(entry);
            }
            else
            {
                int playerId = actionState.PlayerId.Value;

                GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
                logStringBuilder.AddParam(PlayerNameById(playerId));
                logStringBuilder.AddParam(BuildResourceString(actionState.RivalsGameActionState.GamelogData.RobbedResources, playerId));
                entry.text = logStringBuilder.ToString();
                entially.Add(entry);
            }

            return entially;
        }

        /// <summary>
        /// Dice rolls use the shared helper without an almanac link. RollDiceLogGeneratorHelper
        /// describes the three parameters.
        /// </summary>
        private List<GameLogEntryConfiguration> RollDiceLogGenerator()
        {
            return RollDiceLogGeneratorHelper();
        }

        /// <summary>
        /// Uses a fixed "_new" key rather than the one derived from the action id. The parameters
        /// are the active player and only the resource die value; the event die is left out. The
        /// entry links to almanac_201.
        /// </summary>
        private List<GameLogEntryConfiguration> ActionCardBrigittaGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder("rivals_gamelog_Base_ActionCardBrigitta_new");
            logStringBuilder.AddParam(ActivePlayerName);
            logStringBuilder.AddParam(ResourceDiceResult);
            logStringBuilder.AlmanacEntryId = "almanac_201";

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Adds three parameters in order: the active player taken from the match state, the
        /// resource die value, and the event die as text. The almanac id is set only when one is
        /// passed; RollDiceLogGenerator passes none, so its entry keeps the builder's default.
        /// </summary>
        private List<GameLogEntryConfiguration> RollDiceLogGeneratorHelper(string almanacEntryID = null)
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActivePlayerName);
            logStringBuilder.AddParam(ResourceDiceResult);
            logStringBuilder.AddParam(EventDiceResult);

            if (almanacEntryID != null)
            {
                logStringBuilder.AlmanacEntryId = almanacEntryID;
            }

            List<GameLogStringBuilder> builders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(builders);
        }

        /// <summary>
        /// Names the start player stored in the match state. The entry is coloured with the system
        /// action colour, so the default player colour is not applied.
        /// </summary>
        private List<GameLogEntryConfiguration> StartPlayerLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(StartPlayerName);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };

            // Passing the system colour here marks the entry as a system message rather than a
            // player's action.
            return CreateEntriesFromLogString(logStringBuilders, GameLog.systemActionGamelogColor);
        }

        /// <summary>
        /// Shared by many ids: one parameter, the acting player's name, under the key derived from
        /// the current action id.
        /// </summary>
        private List<GameLogEntryConfiguration> GenericActionPlayerNameGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };

            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Reads the player from the match state rather than from actionState and builds the entry
        /// directly in the system action colour.
        /// </summary>
        private List<GameLogEntryConfiguration> PlayerEndsRoundLogGenerator()
        {
            List<GameLogEntryConfiguration> entialy = new List<GameLogEntryConfiguration>();
            GameLogEntryConfiguration entry = new GameLogEntryConfiguration();
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            //Last player before plyer swith was the endplayer
            int playerId = commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState);

            logStringBuilder.AddParam(PlayerNameById(playerId));
            entry.text = logStringBuilder.ToString();
            entry.playerColor = GameLog.systemActionGamelogColor;
            entialy.Add(entry);

            return entialy;
        }

        /// <summary>
        /// Names the winner recorded in the intermediate state and adds that player's victory
        /// points, counted over the regions of the winner's principality. VictoriousPlayer.Value
        /// throws if no winner is set, so this action must be logged only once a winner exists.
        /// </summary>
        private List<GameLogEntryConfiguration> GameEndLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(PlayerNameById(commonGameState.RivalsGameState.IntermediateState.VictoriousPlayer.Value));

            RivalsPrincipalityState currentPlayerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(commonGameState.RivalsGameState.IntermediateState.VictoriousPlayer.Value);
            // The count comes from the principality's regions at logging time, so it reflects the
            // board after the final action.
            int victoryPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(currentPlayerState, RivalsCardAttribute.VictoryPoint);
            logStringBuilder.AddParam(victoryPoints.ToString());

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Names the acting player and the card they just built, which sits at the selected build
        /// position in their own principality. Principalities is indexed by player id here. The
        /// card's id also selects the almanac link.
        /// </summary>
        private List<GameLogEntryConfiguration> BuildActionLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[actionState.PlayerId.Value];
            // The card is read back from the board by position, so the board must already hold the
            // built card when this runs.
            RivalsGameCardState builtCard = RivalsPrincipalityManager.cards.GetCardAtPosition(playerState, actionState.RivalsGameActionState.AsBuildCandidates.Selected);

            logStringBuilder.AddParam(new LString(builtCard.CardData.GetCardDefinition().DescriptionHeadlineLoca));

            // test for building with almanac entry
            RivalsCardIds cardDefinition = builtCard.CardData.GetCardDefinition().Id;
            // Cards without an almanac page get an empty string here rather than null.
            logStringBuilder.AlmanacEntryId = GetBuiltCardAlmanacEntry(cardDefinition);

            List<GameLogStringBuilder> builders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(builders);
        }

        /// <summary>
        /// Reports who now holds the strength advantage, or who lost it when neither principality 0
        /// nor 1 holds it. Example: flags false for player 0 and true for player 1 give the normal
        /// text naming player 1. Both flags false give the "_reset" text naming
        /// LostStrengthAdvantagePlayer. The entry gets that player's HUD colour.
        /// </summary>
        private List<GameLogEntryConfiguration> ProvideStrengthAdvantageLogGenerator()
        {
            GameLogStringBuilder logStringBuilder;
            Color? color = null;

            if (!commonGameState.RivalsGameState.BoardState.Principalities[0].HasStrengthAdvantage
                && !commonGameState.RivalsGameState.BoardState.Principalities[1].HasStrengthAdvantage)
            {
                int playerId = commonGameState.RivalsGameState.IntermediateState.LostStrengthAdvantagePlayer.Value;
                logStringBuilder = new GameLogStringBuilder("rivals_gamelog_Base_ProvideStrengthAdvantage_reset");
                logStringBuilder.AddParam(PlayerNameById(playerId));
                color = ColorHelper.GetHudColorBySlotId(playerId);
            }
            else
            {
                logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
                // Principality 0 is checked first, so if both flags were set, player 0 would be
                // named.
                int playerId = commonGameState.RivalsGameState.BoardState.Principalities[0].HasStrengthAdvantage ? 0 : 1;
                logStringBuilder.AddParam(PlayerNameById(playerId));
                color = ColorHelper.GetHudColorBySlotId(playerId);
            }

            return CreateEntriesFromLogString(new List<GameLogStringBuilder>() { logStringBuilder }, color);
        }

        /// <summary>
        /// Same structure as ProvideStrengthAdvantageLogGenerator, using the trade advantage flags
        /// and LostTradeAdvantagePlayer instead.
        /// </summary>
        private List<GameLogEntryConfiguration> ProvideTradeAdvantageLogGenerator()
        {
            GameLogStringBuilder logStringBuilder;
            Color? color = null;

            if (!commonGameState.RivalsGameState.BoardState.Principalities[0].HasTradeAdvantage
                && !commonGameState.RivalsGameState.BoardState.Principalities[1].HasTradeAdvantage)
            {
                int playerId = commonGameState.RivalsGameState.IntermediateState.LostTradeAdvantagePlayer.Value;
                logStringBuilder = new GameLogStringBuilder("rivals_gamelog_Base_ProvideTradeAdvantage_reset");
                logStringBuilder.AddParam(PlayerNameById(playerId));
                color = ColorHelper.GetHudColorBySlotId(playerId);
            }
            else
            {
                logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
                int playerId = commonGameState.RivalsGameState.BoardState.Principalities[0].HasTradeAdvantage ? 0 : 1;
                logStringBuilder.AddParam(PlayerNameById(playerId));
                color = ColorHelper.GetHudColorBySlotId(playerId);
            }

            return CreateEntriesFromLogString(new List<GameLogStringBuilder>() { logStringBuilder }, color);
        }

        /// <summary>
        /// Each of the following expansion generators only chooses which list of regions from the
        /// action state supplies the resources. The text layout is shared in
        /// CreateLogGeneratorForResourceExchangeAction.
        /// </summary>
        private List<GameLogEntryConfiguration> EOGActionCardMerchantDefineResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EogMerchantGainRegions.ChosenRegion);
        }

        private List<GameLogEntryConfiguration> EOGActionCardMerchantGainResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EogMerchantGainRegions.ChosenRegion);
        }

        private List<GameLogEntryConfiguration> EOGActionCardMerchantPayResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EogMerchantPayRegions.ChosenRegions);
        }

        private List<GameLogEntryConfiguration> EOGActionCardMerchantStoreResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EogMerchantPayRegions.ChosenRegions);
        }

        private List<GameLogEntryConfiguration> EOGActionCardTradeMasterEnterLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EogTradeMasterGainRegions.ChosenRegions);
        }

        private List<GameLogEntryConfiguration> EOGActionCardTradeMasterGainResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EogTradeMasterGainRegions.ChosenRegions);
        }

        private List<GameLogEntryConfiguration> EOGActionCardTradeMasterPayResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EogTradeMasterGainRegions.ChosenRegions);
        }

        private List<GameLogEntryConfiguration> EOTActionCardVoyageOfPlunderGainResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EotVoyageOfPlunderGainRegions.ChosenRegions);
        }

        private List<GameLogEntryConfiguration> EOTActionCardVoyageOfPlunderPayResourcesLogGenerator()
        {
            return CreateLogGeneratorForResourceExchangeAction(actionState.RivalsGameActionState.EotVoyageOfPlunderGainRegions.ChosenRegions);
        }

        /// <summary>
        /// Adds three parameters in order: the acting player, the opponent, and the resources of
        /// the given regions. The resources go through the RivalsCardData list overload of
        /// BuildResourceString, one unit per card. Example: two cards of one resource and one card
        /// of another render as two snippets, with amounts 2 and 1.
        /// </summary>
        private List<GameLogEntryConfiguration> CreateLogGeneratorForResourceExchangeAction(List<RivalsCardData> regionList)
        {
            GameLogStringBuilder logStringBuilder = CreateStringBuilderForActivePlayer();
            logStringBuilder.AddParam(GetOpponentName());
            logStringBuilder.AddParam(BuildResourceString(regionList, actionState.PlayerId.Value));

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Scratch tally of resource type to amount, shared by every BuildResourceString overload.
        /// Each overload clears it first, so a returned string must be taken before the next call,
        /// and calls must not overlap.
        /// </summary>
        static private Dictionary<RivalsCardAttribute, int> tempResourceDict = new Dictionary<RivalsCardAttribute, int>();
        /// <summary>
        /// Scratch lists of resource-giving cards, one per player and keyed only by slots 0 and 1.
        /// ResourceDistributionLogGenerator clears and refills them on every call.
        /// </summary>
        static private Dictionary<int, List<RivalsGameCardState>> tempCardListByPlayer = new Dictionary<int, List<RivalsGameCardState>>()
        {
            {0, new List<RivalsGameCardState>() },
            {1, new List<RivalsGameCardState>() },
        };


        /// <summary>
        /// Builds one entry per player listing what the dice distribution gave them, coloured with
        /// that player's HUD colour. Each selected field is added to its owner's list once per
        /// resource it yields, because the list overload of BuildResourceString counts every
        /// element as one unit. Example: a field yielding 2 and another yielding 1 of a different
        /// resource give a list of three, tallied as 2 and 1. Gold held back for later is added to
        /// the tally as well.
        /// </summary>
        private List<GameLogEntryConfiguration> ResourceDistributionLogGenerator()
        {
            List<GameLogEntryConfiguration> entialy = new List<GameLogEntryConfiguration>();

            // The lists are static and still hold the previous distribution's cards, so they are
            // emptied first.
            tempCardListByPlayer[0].Clear();
            tempCardListByPlayer[1].Clear();

            // fill temp card list with all the selected cards
            foreach (RivalsGameCardState selectedField in actionState.RivalsGameActionState.ResourceDistributionFields.SelectedFields)
            {
                // The owner id indexes tempCardListByPlayer, so an owner other than 0 or 1 would
                // throw KeyNotFoundException.
                int ownerId = selectedField.CardData.OwnerPlayerID.Value;
                RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(ownerId);
                RivalsGameCardState cardState = selectedField.CardData.GetCardState(playerState);

                // The yield is read from the card state in the owner's principality; the list
                // itself stores the selected field. A yield of 0 adds nothing for that field.
                int resourceAmount = cardState.GetDiceResourceAmount();
                for (int i = 0; i < resourceAmount; i++)
                {
                    tempCardListByPlayer[ownerId].Add(selectedField);
                }
            }

            // make the log entry for every player
            for (int i = 0; i <= 1; i++)
            {
                GameLogEntryConfiguration entry = new GameLogEntryConfiguration();
                GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
                logStringBuilder.AddParam(PlayerNameById(i));

                // Gold owed to this player that is handed out later. Passing it as the bonus
                // argument makes it appear in this entry's tally under Gold.
                int bonusGoldToDistributeLater = actionState.RivalsGameActionState.ResourceDistributionFields.GoldToDistributeLaterOnByPlayer[i];

                // Both players get an entry even when one received nothing; that player's resource
                // parameter is then an empty string.
                logStringBuilder.AddParam(BuildResourceString(tempCardListByPlayer[i], i, bonusGoldToDistributeLater));
                entry.text = logStringBuilder.ToString();
                entry.playerColor = ColorHelper.GetHudColorBySlotId(i);

                entialy.Add(entry);
            }

            return entialy;
        }
        /// <summary>
        /// The pay resources come from the trade's selected pay fields. The single gained field is
        /// wrapped in a dictionary with amount 1, so it goes through the position overload, which
        /// looks the card up in the acting player's principality.
        /// </summary>
        private List<GameLogEntryConfiguration> TradeResourceLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string stringPay = BuildResourceString(actionState.RivalsGameActionState.Trade.SelectedFieldsPay, actionState.PlayerId.Value);
            logStringBuilder.AddParam(stringPay);

            // The inline dictionary is what turns one grid position into a counted entry. Changing
            // the 1 would change the amount shown as gained.
            string stringGain = BuildResourceString(new Dictionary<CardGridPosition, int>() { { actionState.RivalsGameActionState.Trade.SelectedFieldGain, 1 } }, actionState.PlayerId.Value);
            logStringBuilder.AddParam(stringGain);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        private List<GameLogEntryConfiguration> ChooseAResourceLogGenerator()
        {
            return ResourceFromChosenBoardCardLogHelper();
        }

        /// <summary>
        /// Tallies Benjamin's regions at one unit each and adds any gold this player receives
        /// later, under the acting player's name.
        /// </summary>
        private List<GameLogEntryConfiguration> EOPBenjaminResourceLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            // GoldToDistributeLaterOnByPlayer is indexed by the acting player's slot.
            int bonusGoldToDistributeLater = actionState.RivalsGameActionState.EopBenjaminRegions.GoldToDistributeLaterOnByPlayer[actionState.PlayerId.Value];
            string benjaminChoise = BuildResourceString(actionState.RivalsGameActionState.EopBenjaminRegions.Regions, actionState.PlayerId.Value, 1, bonusGoldToDistributeLater);

            logStringBuilder.AddParam(benjaminChoise);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// This and the next expansion generators share one layout: the acting player plus the
        /// chosen regions at one unit each, with no bonus gold. They differ only in which list of
        /// the action state they read.
        /// </summary>
        private List<GameLogEntryConfiguration> EOPMineralMiningResourceLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string benjaminChoise = BuildResourceString(actionState.RivalsGameActionState.EopMineralMiningRegions.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(benjaminChoise);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        private List<GameLogEntryConfiguration> EOPThreeFieldSystemResourceLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string benjaminChoise = BuildResourceString(actionState.RivalsGameActionState.EopThreeFieldSystemRegions.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(benjaminChoise);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }
        private List<GameLogEntryConfiguration> EOPDoctorResourceLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string benjaminChoise = BuildResourceString(actionState.RivalsGameActionState.EopDoctorBathHouseRegion.ChosenBathHouseNeighbors, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(benjaminChoise);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }
        private List<GameLogEntryConfiguration> EOPPharmacyResourceLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string benjaminChoise = BuildResourceString(actionState.RivalsGameActionState.EopPharmacyRegions.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(benjaminChoise);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Reuses the ChooseAResource text template instead of a key derived from the celebration
        /// action id. The celebration's chosen regions fill the resource parameter.
        /// </summary>
        private List<GameLogEntryConfiguration> CelebrationResourceLogGenerator()
        {
            var headline = "rivals_gamelog_Base_ChooseAResource";
            LString gamelogText = new LString(headline);

            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(gamelogText);
            logStringBuilder.AddParam(ActionPlayerName);

            string benjaminChoise = BuildResourceString(actionState.RivalsGameActionState.CelebrationResourceChoice.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(benjaminChoise);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Also uses the ChooseAResource template, filled from the chosen regions of the theme's
        /// on-build gain.
        /// </summary>
        private List<GameLogEntryConfiguration> OnBuildGainResourceLogGenerator()
        {
            var headline = "rivals_gamelog_Base_ChooseAResource";
            LString gamelogText = new LString(headline);

            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(gamelogText);
            logStringBuilder.AddParam(ActionPlayerName);

            string onBuildGainResources = BuildResourceString(actionState.RivalsGameActionState.ThemeOnBuildGainResources.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(onBuildGainResources);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Uses the ResourceDistribution template for the gold cache. Unlike
        /// ResourceDistributionLogGenerator, it makes a single entry for the acting player only,
        /// with one unit per chosen region.
        /// </summary>
        private List<GameLogEntryConfiguration> EOGGoldCacheResourceLogGenerator()
        {
            var headline = "rivals_gamelog_Base_ResourceDistribution";
            LString gamelogText = new LString(headline);

            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(gamelogText);
            logStringBuilder.AddParam(ActionPlayerName);

            string goldDistributions = BuildResourceString(actionState.RivalsGameActionState.EogGoldCacheDistributeGold.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(goldDistributions);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Same as ChooseAResource, but the entry links to almanac_210.
        /// </summary>
        private List<GameLogEntryConfiguration> MarketplaceResourceLogGenerator()
        {
            return ResourceFromChosenBoardCardLogHelper("almanac_210");
        }

        /// <summary>
        /// Adds the acting player plus the single chosen board card, counted as one unit of its
        /// resource. The almanac id is set only when one is given.
        /// </summary>
        private List<GameLogEntryConfiguration> ResourceFromChosenBoardCardLogHelper(string almanacEntryID = null)
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);
            string marketplaceChoice = BuildResourceString(actionState.RivalsGameActionState.ChosenBoardCard, actionState.PlayerId.Value);
            logStringBuilder.AddParam(marketplaceChoice);

            if (almanacEntryID != null)
            {
                logStringBuilder.AlmanacEntryId = almanacEntryID;
            }

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Lists the cost paid for a stack search. The selected cost fields are looked up in the
        /// acting player's principality.
        /// </summary>
        private List<GameLogEntryConfiguration> ResourcesForStackSearchLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);
            string swapHandCardBuildCost = BuildResourceString(actionState.RivalsGameActionState.BuildCost.SelectedFields, actionState.PlayerId.Value);
            logStringBuilder.AddParam(swapHandCardBuildCost);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Lists the GoldOnPlentifulHarvest regions at one unit each under the acting player's
        /// name.
        /// </summary>
        private List<GameLogEntryConfiguration> BonusGoldForPlentifulHarvestLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string bonusGoldForPlentifulHarvest = BuildResourceString(actionState.RivalsGameActionState.GoldOnPlentifulHarvest.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(bonusGoldForPlentifulHarvest);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Adds four parameters: the acting player, the played card's headline, the paid resource
        /// and the gained resource. The pay position carries amount 2 and the gain position amount
        /// 1, so the text reads as two of one resource traded for one of another. Both positions
        /// are looked up in the acting player's principality, and the entry links to almanac_214.
        /// </summary>
        private List<GameLogEntryConfiguration> LargeTradeShipLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            // 0. Player
            logStringBuilder.AddParam(ActionPlayerName);
            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.GamelogData.PlayedCard.CardData.GetCardDefinition().DescriptionHeadlineLoca));

            // 1. The field index that the active player pays
            string largeTradeShipPay = BuildResourceString(new Dictionary<CardGridPosition, int> { { actionState.RivalsGameActionState.LargeTradeShipData.SelectedCardPay, 2 } }, actionState.PlayerId.Value);
            logStringBuilder.AddParam(largeTradeShipPay);

            // 2. The field index that the active player gained
            string largeTradeShipGain = BuildResourceString(new Dictionary<CardGridPosition, int> { { actionState.RivalsGameActionState.LargeTradeShipData.SelectedCardGain, 1 } }, actionState.PlayerId.Value);
            logStringBuilder.AddParam(largeTradeShipGain);

            logStringBuilder.AlmanacEntryId = "almanac_214";

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };

            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Reuses the large trade ship text template, but the paid and the gained field each carry
        /// amount 1. Both come from the grid positions of the mint's selected fields.
        /// </summary>
        private List<GameLogEntryConfiguration> EOG_MintLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder("rivals_gamelog_Base_ActiveSkillLargeTradeShip");

            // 0. Player
            logStringBuilder.AddParam(ActionPlayerName);
            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.GamelogData.PlayedCard.CardData.GetCardDefinition().DescriptionHeadlineLoca));

            // 1. The field index that the active player spays
            string payResource =
                BuildResourceString(new Dictionary<CardGridPosition, int> { { actionState.RivalsGameActionState.EogMintGoldTradeRegions.SelectedFieldPay.GridPosition, 1 } }, actionState.PlayerId.Value);

            logStringBuilder.AddParam(payResource);

            // 2. The field index that the active player gained
            string gainResource = BuildResourceString(new Dictionary<CardGridPosition, int> { { actionState.RivalsGameActionState.EogMintGoldTradeRegions.SelectedFieldGain.GridPosition, 1 } }, actionState.PlayerId.Value);
            logStringBuilder.AddParam(gainResource);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };

            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Builds the entry directly. The opponent of the acting player is named first, then the
        /// resources the acting player chose to pay, then the acting player, and the entry takes
        /// the opponent's HUD colour. Example: with acting player 1, brigandsRobbedID is 0, so
        /// player 0 is named first and the colour is player 0's.
        /// </summary>
        private List<GameLogEntryConfiguration> ActionCardEOGBrigandsPayLogGenerator()
        {
            List<GameLogEntryConfiguration> entially = new List<GameLogEntryConfiguration>();
            GameLogEntryConfiguration entry = new GameLogEntryConfiguration();

            int id = actionState.PlayerId.Value;
            // Opponent in a two-player match: 0 maps to 1, and any other id maps to 0.
            int brigandsRobbedID = (id == 0) ? 1 : 0;

            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(PlayerNameById(brigandsRobbedID));
            string payResources =
                BuildResourceString(actionState.RivalsGameActionState.ThemeBrigandsPayRegions.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(payResources);
            logStringBuilder.AddParam(PlayerNameById(id));

            entry.text = logStringBuilder.ToString();
            entry.playerColor = ColorHelper.GetHudColorBySlotId(brigandsRobbedID);

            entially.Add(entry);

            return entially;
        }
        /// <summary>
        /// Names the acting player and then the opponent, found as the other of slots 0 and 1.
        /// </summary>
        private List<GameLogEntryConfiguration> EOGActionCardGudrunGainLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(ActionPlayerName);

            int gudrunPlayerID = actionState.PlayerId.Value;
            int opponentID = (gudrunPlayerID == 0) ? 1 : 0;

            logStringBuilder.AddParam(PlayerNameById(opponentID));

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Uses a fixed key rather than the current one. The opponent of the acting player is named
        /// first and supplies the entry's colour. The resources the acting player chose follow,
        /// then the acting player's name.
        /// </summary>
        private List<GameLogEntryConfiguration> TradeAdvantageStealResourceGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder("rivals_gamelog_Base_DiceEventTradeAdvance");

            int playerId = actionState.PlayerId.Value;
            int attackerId = (playerId == 0) ? 1 : 0;
            logStringBuilder.AddParam(PlayerNameById(attackerId));

            string choiceString = BuildResourceString(actionState.RivalsGameActionState.TradeAdvanceData.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(choiceString);

            logStringBuilder.AddParam(PlayerNameById(playerId));

            Color attackerColor = ColorHelper.GetHudColorBySlotId(attackerId);

            return CreateEntriesFromLogString(new List<GameLogStringBuilder>() { logStringBuilder }, attackerColor);
        }

        /// <summary>
        /// Shows the drawn event card's headline and links it to its almanac page. No player is
        /// named.
        /// </summary>
        private List<GameLogEntryConfiguration> EventCardDrawnGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.AsDrawnEventCard.DrawnCard.CardData.GetCardDefinition().DescriptionHeadlineLoca));

            //almanac entry stuff
            RivalsCardIds cardDefinition = actionState.RivalsGameActionState.AsDrawnEventCard.DrawnCard.CardData.GetCardDefinition().Id;
            // Event cards without an almanac page get an empty string here.
            logStringBuilder.AlmanacEntryId = GetEventCardAlmanacEntry(cardDefinition);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }
        /// <summary>
        /// The discard, archer and arsonist logs differ only in which card data they pass to
        /// DiscardBoardCardHelper.
        /// </summary>
        private List<GameLogEntryConfiguration> DiscardBoardCardGenerator()
        {
            return DiscardBoardCardHelper(actionState.RivalsGameActionState.ChosenBoardCard.CardData);
        }
        private List<GameLogEntryConfiguration> ActionCardEOTArcherDiscardUnitLogGenerator()
        {
            return DiscardBoardCardHelper(actionState.RivalsGameActionState.EotArcherDestroyUnit.ChosenUnit);
        }
        private List<GameLogEntryConfiguration> ActionCardEOTArsonistDiscardBuildingLogGenerator()
        {
            return DiscardBoardCardHelper(actionState.RivalsGameActionState.EotArsonistDestroyBuilding.ChosenBuilding);
        }
        /// <summary>
        /// Adds the acting player plus the headline of the given card under the current action's
        /// key.
        /// </summary>
        private List<GameLogEntryConfiguration> DiscardBoardCardHelper(RivalsCardData cardData)
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);
            logStringBuilder.AddParam(new LString(cardData.GetCardDefinition().DescriptionHeadlineLoca));

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }
        /// <summary>
        /// Names the ship selected for destruction, read from the pirate ship theme state.
        /// </summary>
        private List<GameLogEntryConfiguration> PirateShipLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(ActionPlayerName);
            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.ThemePirateShipDestroyShip.SelectedShip.GetCardDefinition().DescriptionHeadlineLoca));

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Scout is a simple action card log linked to almanac_204.
        /// </summary>
        private List<GameLogEntryConfiguration> ActionCardScoutLogGenerator()
        {
            return SimpleActionCardHelper("almanac_204");
        }

        /// <summary>
        /// Adds four parameters: the acting player, the played card, then the card at
        /// SelectedSecond, then the card at SelectedFirst. Both cards come from the acting player's
        /// principality. Second comes before first, so the template's third parameter is the second
        /// selection.
        /// </summary>
        private List<GameLogEntryConfiguration> ActionCardRelocationLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(ActionPlayerName);
            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.GamelogData.PlayedCard.CardData.GetCardDefinition().DescriptionHeadlineLoca));
            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(actionState.PlayerId.Value);
            // The positions are read after the exchange is stored, so each name is whatever card
            // the board holds at that position when logging.
            RivalsGameCardState cardExchange1 = RivalsPrincipalityManager.cards.GetCardAtPosition(playerState, actionState.RivalsGameActionState.CardExchange.SelectedSecond);
            RivalsGameCardState cardExchange2 = RivalsPrincipalityManager.cards.GetCardAtPosition(playerState, actionState.RivalsGameActionState.CardExchange.SelectedFirst);
            logStringBuilder.AddParam(new LString(cardExchange1.CardData.GetCardDefinition().DescriptionHeadlineLoca));
            logStringBuilder.AddParam(new LString(cardExchange2.CardData.GetCardDefinition().DescriptionHeadlineLoca));

            logStringBuilder.AlmanacEntryId = "almanac_205";

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Merchant caravan and goldsmith share SpecialTradeLogHelper and differ only in their
        /// almanac link.
        /// </summary>
        private List<GameLogEntryConfiguration> ActionCardMerchantCaravanLogGenerator()
        {
            return SpecialTradeLogHelper("almanac_203");
        }

        private List<GameLogEntryConfiguration> ActionCardGoldsmithLogGenerator()
        {
            return SpecialTradeLogHelper("almanac_202");
        }

        /// <summary>
        /// Adds the acting player and the played card's headline, then the paid and the gained
        /// resources from the special trade state. Both are looked up by position in the acting
        /// player's principality.
        /// </summary>
        private List<GameLogEntryConfiguration> SpecialTradeLogHelper(string almanacEntryID = null)
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(ActionPlayerName);

            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.GamelogData.PlayedCard.CardData.GetCardDefinition().DescriptionHeadlineLoca));

            string fieldIndizesTrade = BuildResourceString(actionState.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay, actionState.PlayerId.Value);

            logStringBuilder.AddParam(fieldIndizesTrade);

            string fieldIndizesGain = BuildResourceString(actionState.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain, actionState.PlayerId.Value);

            logStringBuilder.AddParam(fieldIndizesGain);

            if (almanacEntryID != null)
            {
                logStringBuilder.AlmanacEntryId = almanacEntryID;
            }

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Several expansion action cards need only the acting player and the played card's
        /// headline, so they delegate here without an almanac link.
        /// </summary>
        private List<GameLogEntryConfiguration> ActionCardEOPGuidoLogGenerator()
        {
            return SimpleActionCardHelper();
        }

        private List<GameLogEntryConfiguration> ActionCardEOPGustavLogGenerator()
        {
            return SimpleActionCardHelper();
        }

        private List<GameLogEntryConfiguration> ActionCardEOTTraitorEnterLogGenerator()
        {
            return SimpleActionCardHelper();
        }

        private List<GameLogEntryConfiguration> ActionCardEOTArcherEnterLogGenerator()
        {
            return SimpleActionCardHelper();
        }

        private List<GameLogEntryConfiguration> ActionCardEOTArsonistEnterLogGenerator()
        {
            return SimpleActionCardHelper();
        }

        /// <summary>
        /// When the traitor stole nothing, the chosen card is null, and a fixed NoSteal key is used
        /// with only the player's name. Otherwise the current key names the player and the stolen
        /// card.
        /// </summary>
        private List<GameLogEntryConfiguration> ActionCardEOTTraitorLogGenerator()
        {
            RivalsCardData cardData = actionState.RivalsGameActionState.EotTraitorStealCard.GamelogChosenCard;
            if (cardData == null)
            {
                GameLogStringBuilder logStringBuilderNoSteal = new GameLogStringBuilder("rivals_gamelog_EOG_ActionCardTraitorStealCard_NoSteal");
                logStringBuilderNoSteal.AddParam(ActionPlayerName);

                List<GameLogStringBuilder> stringBuilders = new List<GameLogStringBuilder>() { logStringBuilderNoSteal };
                return CreateEntriesFromLogString(stringBuilders);
            }

            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);
            logStringBuilder.AddParam(new LString(cardData.GetCardDefinition().DescriptionHeadlineLoca));

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Logs nothing while no protection die result exists. Once there is one, a failed roll
        /// gets the "_failed" text and a successful one gets the generic text with the acting
        /// player's name.
        /// </summary>
        private List<GameLogEntryConfiguration> ProtectionAgainstEOTActionCardsLogGenerator()
        {
            if (actionState.RivalsGameActionState.EotProtectionAgainstActionCards.DiceResult == null)
            {
                return new List<GameLogEntryConfiguration>();
            }

            // A missing flag counts as failed, so only an explicit true produces the success text.
            bool successful = commonGameState.RivalsGameState.IntermediateState.IsEOTActionCardProtectionSuccessful != null && commonGameState.RivalsGameState.IntermediateState.IsEOTActionCardProtectionSuccessful.Value;

            if (!successful)
            {
                GameLogStringBuilder logStringBuilder = new GameLogStringBuilder("rivals_gamelog_EOT_ProtectionAgainstActionCards_failed");
                logStringBuilder.AddParam(ActionPlayerName);

                List<GameLogStringBuilder> stringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
                return CreateEntriesFromLogString(stringBuilders);
            }

            return GenericActionPlayerNameGenerator();
        }

        /// <summary>
        /// Adds the acting player and the headline of the card recorded in GamelogData.PlayedCard.
        /// The almanac link is set only when one is given.
        /// </summary>
        private List<GameLogEntryConfiguration> SimpleActionCardHelper(string almanacEntryID = null)
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);
            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.GamelogData.PlayedCard.CardData.GetCardDefinition().DescriptionHeadlineLoca));

            if (almanacEntryID != null)
            {
                logStringBuilder.AlmanacEntryId = almanacEntryID;
            }

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Adds the acting player and the fields chosen for Year of Plenty, resolved through
        /// whichever BuildResourceString overload matches the type of SelectedFields.
        /// </summary>
        private List<GameLogEntryConfiguration> EventCardYearOfPlentyLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(ActionPlayerName);

            string resources = BuildResourceString(actionState.RivalsGameActionState.AsYearOfPlentyFields.SelectedFields, actionState.PlayerId.Value);

            logStringBuilder.AddParam(resources);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }
        /// <summary>
        /// Same layout as the Year of Plenty log, filled from the plague's selected fields.
        /// </summary>
        private List<GameLogEntryConfiguration> EOP_EventcardPlagueLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(ActionPlayerName);

            string resources = BuildResourceString(actionState.RivalsGameActionState.EopPlagueSelectedFields.SelectedFields, actionState.PlayerId.Value);

            logStringBuilder.AddParam(resources);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Parameters are added only when present, so their positions shift. With gold paid and a
        /// unit lost, the order is player, gold, unit. With only a unit lost, the unit title
        /// becomes the second parameter. The localized template must cope with either count.
        /// </summary>
        private List<GameLogEntryConfiguration> EOT_EventCardRiotsLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            // The gold list is checked with Count, so it must be non-null; an empty list only
            // skips the parameter.
            if (actionState.RivalsGameActionState.EotRiotsPayRegions.ChosenGoldPayRegions.Count != 0)
            {
                string resources = BuildResourceString(actionState.RivalsGameActionState.EotRiotsPayRegions.ChosenGoldPayRegions, actionState.PlayerId.Value, 1, 0);
                logStringBuilder.AddParam(resources);
            }

            // A null unit means no unit was given up, and the title parameter is skipped.
            if (actionState.RivalsGameActionState.EotRiotsPayRegions.ChosenUnit != null)
            {
                string unitTitle = new LString(actionState.RivalsGameActionState.EotRiotsPayRegions.ChosenUnit.GetCardDefinition().DescriptionHeadlineLoca);
                logStringBuilder.AddParam(unitTitle);
            }

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }
        /// <summary>
        /// The resource parameter is skipped when Irmgard has no chosen region, leaving only the
        /// player's name.
        /// </summary>
        private List<GameLogEntryConfiguration> EOT_IrmgardLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            if (actionState.RivalsGameActionState.EotIrmgardContainer.ChosenRegion != null)
            {
                string resource = BuildResourceString(actionState.RivalsGameActionState.EotIrmgardContainer.ChosenRegion, actionState.PlayerId.Value, 1, 0);
                logStringBuilder.AddParam(resource);
            }

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Sebastian logs only the acting player's name under its own key.
        /// </summary>
        private List<GameLogEntryConfiguration> EOT_ActionCardSebastianLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        private List<GameLogEntryConfiguration> EOT_TitheBarnLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string collectedResources = BuildResourceString(actionState.RivalsGameActionState.EotTitheBarnContainer.ChosenRegions, actionState.PlayerId.Value, 1, 0);
            logStringBuilder.AddParam(collectedResources);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Chapel logs only the acting player's name under its own key.
        /// </summary>
        private List<GameLogEntryConfiguration> EOT_ChapelLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Builds its own one-entry dictionary, Gold mapped to the gained amount, instead of using
        /// the shared tally. Example: a gain of 3 renders one gold snippet with amount 3. A gain of
        /// 0 or less renders an empty string, because non-positive amounts are skipped.
        /// </summary>
        private List<GameLogEntryConfiguration> EOG_EventCardGiftForThePrinceLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            Dictionary<RivalsCardAttribute, int> attributeValue = new Dictionary<RivalsCardAttribute, int>();
            attributeValue.Add(RivalsCardAttribute.Gold, actionState.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.GainAmount);
            string goldPayString = BuildResourceStringFromTempResourceDict(ref attributeValue);
            logStringBuilder.AddParam(goldPayString);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Logs nothing unless both the pay selection and the gain selection are non-empty.
        /// Otherwise it adds the acting player, the paid resources and the gained resources.
        /// </summary>
        private List<GameLogEntryConfiguration> EventCardTravelingMerchantLogGenerator()
        {
            if (actionState.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay.Count <= 0
                || actionState.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain.Count <= 0)
            {
                return new List<GameLogEntryConfiguration>();
            }

            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());
            logStringBuilder.AddParam(ActionPlayerName);

            string stringPay = BuildResourceString(actionState.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay, actionState.PlayerId.Value);
            logStringBuilder.AddParam(stringPay);

            string stringGain = BuildResourceString(actionState.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain, actionState.PlayerId.Value);
            logStringBuilder.AddParam(stringGain);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Adds the acting player and the resources selected for the Invention card.
        /// </summary>
        private List<GameLogEntryConfiguration> EventCardInventionLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            logStringBuilder.AddParam(ActionPlayerName);

            string resources = BuildResourceString(actionState.RivalsGameActionState.InventionCard.Selected, actionState.PlayerId.Value);

            logStringBuilder.AddParam(resources);

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Names the player with the strength advantage and then the other player, followed by the
        /// discarded hand cards joined with ", ". If principality 0 lacks the flag, player 1 counts
        /// as advantaged, even when neither player has it. Example: three discarded cards give "A,
        /// B, C".
        /// </summary>
        private List<GameLogEntryConfiguration> EventCardFraternalFeudsLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            int playerAdvantageId = commonGameState.RivalsGameState.BoardState.Principalities[0].HasStrengthAdvantage ? 0 : 1;
            logStringBuilder.AddParam(PlayerNameById(playerAdvantageId));
            int playerDisAdvantageId = (playerAdvantageId == 1) ? 0 : 1;
            logStringBuilder.AddParam(PlayerNameById(playerDisAdvantageId));

            StringBuilder cardDescription = new StringBuilder();
            bool isFirstCard = true;
            // The first card gets no separator; every later card is preceded by a comma and a
            // space. An empty list yields an empty parameter.
            foreach (RivalsGameCardState card in actionState.RivalsGameActionState.GamelogData.DiscardedHandCards)
            {
                if (isFirstCard == false)
                {
                    cardDescription.Append(", ");
                }
                else
                {
                    isFirstCard = false;
                }

                cardDescription.Append(new LString(card.CardData.GetCardDefinition().DescriptionHeadlineLoca));
            }
            logStringBuilder.AddParam(cardDescription.ToString());

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Same advantage rule as Fraternal Feuds: the advantaged player is named first, then the
        /// other.
        /// </summary>
        private List<GameLogEntryConfiguration> EventCardFeudPossibleBuildingsLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            int playerAdvantageId = commonGameState.RivalsGameState.BoardState.Principalities[0].HasStrengthAdvantage ? 0 : 1;
            logStringBuilder.AddParam(PlayerNameById(playerAdvantageId));
            int playerDisAdvantageId = playerAdvantageId == 0 ? 1 : 0;
            logStringBuilder.AddParam(PlayerNameById(playerDisAdvantageId));

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        /// <summary>
        /// Names only the disadvantaged player and the building selected in the feud.
        /// </summary>
        private List<GameLogEntryConfiguration> EventCardFeudSelectedLogGenerator()
        {
            GameLogStringBuilder logStringBuilder = new GameLogStringBuilder(GetCurrentActionString());

            int playerAdvantageId = commonGameState.RivalsGameState.BoardState.Principalities[0].HasStrengthAdvantage ? 0 : 1;
            int playerDisAdvantageId = playerAdvantageId == 0 ? 1 : 0;
            logStringBuilder.AddParam(PlayerNameById(playerDisAdvantageId));
            logStringBuilder.AddParam(new LString(actionState.RivalsGameActionState.AsFeud.SelectedCard.GetCardDefinition().DescriptionHeadlineLoca));

            List<GameLogStringBuilder> logStringBuilders = new List<GameLogStringBuilder>() { logStringBuilder };
            return CreateEntriesFromLogString(logStringBuilders);
        }

        #region Resourcen Log
        /// <summary>
        /// Position-and-amount overload. Each key is a grid position in playerID's principality;
        /// the card there gives the resource type, and the value gives the amount. Example: one
        /// position holding a card of some resource with value 2 gives one snippet with amount 2.
        /// </summary>
        static private string BuildResourceString(Dictionary<CardGridPosition, int> cardPositionAndAmount, int playerID)
        {
            tempResourceDict.Clear();
            // Principalities is indexed by playerID, so every position must belong to that
            // player's board.
            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

            foreach (KeyValuePair<CardGridPosition, int> keyValuePair in cardPositionAndAmount)
            {
                RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(playerState, keyValuePair.Key);
                RivalsCardAttribute resourceType = card.CardData.GetResourceType();

                AddResourceToTempResourceDict(ref tempResourceDict, resourceType, keyValuePair.Value);
            }

            return BuildResourceStringFromTempResourceDict(ref tempResourceDict);
        }


        /// <summary>
        /// Position-list overload. Every position adds defaultAmount of the resource of the card
        /// found there in playerID's principality. At the default, two positions with the same
        /// resource give one snippet with amount 2.
        /// </summary>
        static private string BuildResourceString(List<CardGridPosition> cardPosition, int playerID, int defaultAmount = 1)
        {
            tempResourceDict.Clear();
            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

            foreach (var fieldIndex in cardPosition)
            {
                RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(playerState, fieldIndex);
                RivalsCardAttribute resourceType = card.CardData.GetResourceType();

                AddResourceToTempResourceDict(ref tempResourceDict, resourceType, defaultAmount);
            }

            return BuildResourceStringFromTempResourceDict(ref tempResourceDict);
        }

        /// <summary>
        /// Card-data overload. It reads each card's resource type directly, with no principality
        /// lookup, and adds defaultAmount per card, then bonus gold if positive. Calls with four
        /// arguments, such as (list, id, 1, 0), can resolve only to this overload.
        /// </summary>
        static string BuildResourceString(List<RivalsCardData> cardDataList, int playerID, int defaultAmount = 1, int bonusGoldToDistributeLater = 0)
        {
            tempResourceDict.Clear();

            /// handle player cards
            foreach (RivalsCardData cardData in cardDataList)
            {
                RivalsCardAttribute resourceType = cardData.GetResourceType();

                AddResourceToTempResourceDict(ref tempResourceDict, resourceType, defaultAmount);
            }

            // Bonus gold is added after the cards, so it merges into an existing Gold tally.
            // Example: two gold cards plus 1 bonus give Gold 3.
            if (bonusGoldToDistributeLater > 0)
            {
                AddResourceToTempResourceDict(ref tempResourceDict, RivalsCardAttribute.Gold, bonusGoldToDistributeLater);
            }

            return BuildResourceStringFromTempResourceDict(ref tempResourceDict);
        }

        /// <summary>
        /// Card-state overload. Every non-null element counts as one unit, which is why
        /// ResourceDistributionLogGenerator adds a card once per unit yielded. The third argument
        /// here is the bonus gold, not an amount per card.
        /// </summary>
        static string BuildResourceString(List<RivalsGameCardState> cards, int playerID, int bonusGoldToDistributeLater = 0)
        {
            tempResourceDict.Clear();

            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

            /// handle player cards
            foreach (RivalsGameCardState card in cards)
            {
                // Null elements are skipped, not counted.
                if (card == null)
                {
                    continue;
                }
                RivalsCardAttribute resourceType = card.CardData.GetResourceType();

                AddResourceToTempResourceDict(ref tempResourceDict, resourceType, 1);
            }

            if (bonusGoldToDistributeLater > 0)
            {
                AddResourceToTempResourceDict(ref tempResourceDict, RivalsCardAttribute.Gold, bonusGoldToDistributeLater);
            }

            return BuildResourceStringFromTempResourceDict(ref tempResourceDict);
        }

        /// <summary>
        /// Single card-state overload: one unit of the card's resource.
        /// </summary>
        static string BuildResourceString(RivalsGameCardState card, int playerID)
        {
            tempResourceDict.Clear();

            RivalsCardAttribute resourceType = card.CardData.GetResourceType();
            AddResourceToTempResourceDict(ref tempResourceDict, resourceType, 1);

            return BuildResourceStringFromTempResourceDict(ref tempResourceDict);
        }

        /// <summary>
        /// Single card-data overload: one unit of the card's resource, taken directly from the card
        /// data.
        /// </summary>
        static string BuildResourceString(RivalsCardData cardData, int playerID)
        {
            tempResourceDict.Clear();

            RivalsCardAttribute resourceType = cardData.GetResourceType();
            AddResourceToTempResourceDict(ref tempResourceDict, resourceType, 1);

            return BuildResourceStringFromTempResourceDict(ref tempResourceDict);
        }

        /// <summary>
        /// Adds amount to the tally for resourceType, creating the key at 0 first. Cards whose type
        /// is invalide are ignored, so non-resource cards in a selection add nothing. Negative
        /// amounts are added as given and later hide the entry if the total is not positive.
        /// </summary>
        static void AddResourceToTempResourceDict(ref Dictionary<RivalsCardAttribute, int> tempDict, RivalsCardAttribute resourceType, int amount)
        {
            if (resourceType == RivalsCardAttribute.invalide)
            {
                return;
            }

            if (!tempDict.ContainsKey(resourceType))
            {
                tempDict.Add(resourceType, 0);
            }

            tempDict[resourceType] += amount;
        }

        /// <summary>
        /// Renders a tally as rich text. Each type with a positive amount becomes a bold, sized and
        /// coloured snippet holding the formatted amount and resource name, and the localized
        /// separator goes between snippets. Example on desktop: one entry gives
        /// "&lt;b&gt;&lt;size=12&gt;&lt;color=X&gt;text&lt;/color&gt;&lt;/size&gt;&lt;/b&gt;". An
        /// empty or all non-positive tally returns an empty string. The method is public, so other
        /// code can render a tally it built itself.
        /// </summary>
        public static string BuildResourceStringFromTempResourceDict(ref Dictionary<RivalsCardAttribute, int> tempDict)
        {
            StringBuilder commonResourcesStringBuilder = new StringBuilder();
            bool isDesktop = GameRoot.IsDesktop();
            // The platform is checked on every call, so the size follows the device the log is
            // rendered on.
            int fontSize = isDesktop ? FONTSIZE_DESKTOP : FONTSIZE_MOBILE;

            bool isFirstEntry = true;
            foreach (var keyValuesPair in tempDict)
            {
                // Non-positive amounts are skipped and do not count as the first entry, so no
                // separator is written for them.
                if (keyValuesPair.Value <= 0)
                {
                    continue;
                }

                // The separator goes before every snippet except the first one written, so the
                // string never starts or ends with it.
                if (!isFirstEntry)
                {
                    commonResourcesStringBuilder.Append(new LString("cyrevio_gamelog_Base_ResourceSeparator"));
                }

                commonResourcesStringBuilder.Append("<b><size=");
                commonResourcesStringBuilder.Append(fontSize);
                commonResourcesStringBuilder.Append("><color=");
                // Each resource type gets its own colour from CyrevioGameColor, and the name comes
                // from RivalsGameCardState.
                commonResourcesStringBuilder.Append(CyrevioGameColor.AsGamelogResourceColor(keyValuesPair.Key));
                commonResourcesStringBuilder.Append(">");
                commonResourcesStringBuilder.Append(CyrevioGameLogEntryFactory.BuildResourceFormattedString(keyValuesPair.Value, RivalsGameCardState.GetResourceNameForAttributeType(keyValuesPair.Key)));
                commonResourcesStringBuilder.Append("</color></size></b>");

                isFirstEntry = false;
            }

            return commonResourcesStringBuilder.ToString();
        }
        #endregion

        /// <summary>
        /// Maps a slot id to a display name through that player's communication id. Any exception,
        /// such as an id outside CommonPlayerStates, is logged and replaced by "UnknownPlayer", so
        /// one bad id does not stop the log entry.
        /// </summary>
        static private string PlayerNameById(int playerId)
        {
            string playerName;
            try
            {
                playerName = PlayerCollection.Instance.GetNameById(commonGameState.CommonPlayerStates[playerId].CommunicationId);
            }
            catch (Exception e)
            {
                // The exception is logged rather than rethrown, so a missing name shows up in the
                // console while the entry is still created.
                Debug.LogException(e);
                playerName = "UnknownPlayer";
            }
            return playerName;
        }

        /// <summary>
        /// Active player according to the match state, which can differ from the player who
        /// performed the logged action.
        /// </summary>
        static private string ActivePlayerName()
        {
            int playerId = commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState);
            return PlayerNameById(playerId);
        }

        /// <summary>
        /// Player who performed the logged action. It returns null when the action has no player,
        /// and the string builder then receives null as that parameter.
        /// </summary>
        static private string ActionPlayerName()
        {
            if (!actionState.PlayerId.HasValue)
            {
                return null;
            }

            int id = actionState.PlayerId.Value;
            return PlayerNameById(id);
        }

        /// <summary>
        /// The other of the two slots relative to the acting player; null when the action has no
        /// player.
        /// </summary>
        static private string GetOpponentName()
        {
            if (!actionState.PlayerId.HasValue)
            {
                return null;
            }

            int id = actionState.PlayerId.Value;
            // Two-player rule: slot 0 gives 1, and any other slot gives 0.
            int otherID = (id == 0) ? 1 : 0;
            return PlayerNameById(otherID);
        }

        /// <summary>
        /// Start player id stored in the match state, resolved to a name.
        /// </summary>
        static private string StartPlayerName()
        {
            int id = commonGameState.RivalsGameState.MatchState.StartPlayerId;
            return PlayerNameById(id);
        }

        /// <summary>
        /// Value of the first die, DiceValues[0], rendered as digits.
        /// </summary>
        static private string ResourceDiceResult()
        {
            return actionState.RivalsGameActionState.RolledDice.DiceValues[0].ToString();
        }

        /// <summary>
        /// Second die, DiceValues[1], turned into display text by BaseRollDiceRule rather than
        /// shown as a number.
        /// </summary>
        static private string EventDiceResult()
        {
            int eventDiceResult = actionState.RivalsGameActionState.RolledDice.DiceValues[1];
            string eventDiceResultText = BaseRollDiceRule.GetEventDiceResultTextFromValue(eventDiceResult);
            return eventDiceResultText;
        }
    }
}
