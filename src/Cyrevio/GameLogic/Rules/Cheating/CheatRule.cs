/*
 * Applies cheat actions in a running game. IsValid only checks that the acting player is the
 * active one. Apply dispatches on the CheatAction. Give walks the parameter list and adds
 * resources, cards or defender points to the target player. DiceResult replaces the match's dice
 * values with the supplied list.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Cheating;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules.Cheating
{
    using DevelopmentCard = Cyrevio.GameLogic.Model.DevelopmentCard; // the global DevelopmentCard is the card view
    public static class CheatRule
    {
        /// <summary>
        /// Only the acting player is checked; the target player of a Give action is not checked
        /// here.
        /// </summary>
        public static bool IsValid( CyrevioGameState gameState, int playerId )
        {
            if(gameState.Match.GetActivePlayerId( gameState ) != playerId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any cheat action other than Give or DiceResult changes nothing.
        /// </summary>
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            CheatAction action = actionState.CyrevioGameActionState.AsCheatingState.CheatAction;
            switch(action)
            {
                case CheatAction.Give: ApplyGiveAction( gameState, actionState); break;
                case CheatAction.DiceResult: ApplyDiceAction( gameState, actionState ); break;
            }

        }

        /// <summary>
        /// The receiver is the TargetPlayerId from the cheating state, which may differ from the
        /// acting player. SaverOfCyrevio adds Amount[0] to DefenderOfCyrevioPoints, with null
        /// treated as 0.
        /// </summary>
        private static void ApplyGiveAction( CommonGameState gameState, CommonGameActionState actionState )
        {
            CheatingGameActionState cheatingState = actionState.CyrevioGameActionState.AsCheatingState;

            int playerId = cheatingState.TargetPlayerId;

            // Each parameter is applied on its own, so a value listed twice is added twice.
            foreach(var param in cheatingState.ParameterList)
            {
                // GameStateValues without a case here, such as Dice, are ignored by Give.
                switch(param.GameStateValue)
                {
                    // base resources
                    case GameStateValues.Lumber:    gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( BaseResourceType.Lumber, param.Amount[0] );break;
                    // Resource cases add only Amount[0]; further entries in Amount are ignored.
                    // Amount must hold at least one element.
                    case GameStateValues.Brick:     gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( BaseResourceType.Brick, param.Amount[0] ); break;
                    case GameStateValues.Grain:     gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( BaseResourceType.Grain, param.Amount[0] ); break;
                    case GameStateValues.Wool:      gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( BaseResourceType.Wool, param.Amount[0] ); break;
                    case GameStateValues.Ore:       gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( BaseResourceType.Ore, param.Amount[0] ); break;
                        
                    // cak resources
                    case GameStateValues.Coin:      gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( CakResourceType.Coin, param.Amount[0] ); break;
                    // The CAK resources go into the same Resources store through CakResourceType,
                    // with no check of the rule set, unlike the card cases.
                    case GameStateValues.Cloth:     gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( CakResourceType.Cloth, param.Amount[0] ); break;
                    case GameStateValues.Paper:     gameState.CyrevioGameState.Player[playerId].Inventory.Resources.AddAmount( CakResourceType.Paper, param.Amount[0] ); break;
                        
                    // base DevCards
                    case GameStateValues.KnightDevCard:             AddDevCardToPlayer( gameState, actionState, param.GameStateValue, DevelopmentCardType.Knight ); break;
                    // Card cases do not read Amount at all. The number of cards granted is the
                    // number of entries the action holds under this GameStateValue key.
                    case GameStateValues.RoadBuildDevCard:          AddDevCardToPlayer( gameState, actionState, param.GameStateValue, DevelopmentCardType.RoadBuilding ); break;
                    case GameStateValues.YearOfPlentyDevCard:       AddDevCardToPlayer( gameState, actionState, param.GameStateValue, DevelopmentCardType.YearOfPlenty ); break;
                    case GameStateValues.MonopolyDevCard:           AddDevCardToPlayer( gameState, actionState, param.GameStateValue, DevelopmentCardType.Monopoly ); break;
                    case GameStateValues.VictoryDevCard:            AddDevCardToPlayer( gameState, actionState, param.GameStateValue, DevelopmentCardType.Victory ); break;

                    //cak pl
                    case GameStateValues.Alchemist:                 AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Alchemist);break;
                    // Progress card cases work the same way, reading the ProgressCards collection
                    // keyed by the GameStateValue.
                    case GameStateValues.Crane:                     AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Crane ); break;
                    case GameStateValues.Engineer:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Engineer ); break;
                    case GameStateValues.Inventor:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Inventor ); break;
                    case GameStateValues.Irrigation:                AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Irrigation ); break;
                    case GameStateValues.Medicine:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Medicine ); break;
                    case GameStateValues.Mining:                    AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Mining ); break;
                    case GameStateValues.Printer:                   AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Printer ); break;
                    case GameStateValues.RoadBuilding:              AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.RoadBuilding ); break;
                    case GameStateValues.Smith:                     AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Smith ); break;
                    case GameStateValues.Bishop:                    AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Bishop ); break;
                    case GameStateValues.Constitution:              AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Constitution ); break;
                    case GameStateValues.Deserter:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Deserter ); break;
                    case GameStateValues.Diplomat:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Diplomat ); break;
                    case GameStateValues.Intrigue:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Intrigue ); break;
                    case GameStateValues.Saboteur:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Saboteur ); break;
                    case GameStateValues.Spy:                       AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Spy ); break;
                    case GameStateValues.Warlord:                   AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Warlord ); break;
                    case GameStateValues.Wedding:                   AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Wedding ); break;
                    case GameStateValues.CommercialHarbor:          AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.CommercialHarbor ); break;
                    case GameStateValues.MasterMerchant:            AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.MasterMerchant ); break;
                    case GameStateValues.Merchant:                  AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.Merchant ); break;
                    case GameStateValues.MerchantFleet:             AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.MerchantFleet ); break;
                    case GameStateValues.ResourceMonopoly:          AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.ResourceMonopoly ); break;
                    case GameStateValues.TradeMonopoly:             AddProgressCardToPlayer( gameState, actionState, param.GameStateValue, ProgressCardType.TradeMonopoly ); break;

                    // special cards cak + sf
                    case GameStateValues.SaverOfCyrevio:              int oldData = gameState.CyrevioGameState.Player[playerId].Inventory.DefenderOfCyrevioPoints ?? 0; gameState.CyrevioGameState.Player[playerId].Inventory.DefenderOfCyrevioPoints = oldData + param.Amount[0]; break;
                }
            }
        }

        /// <summary>
        /// Cards are granted only under the base or seafarer rule sets; under any other rule set
        /// the parameter has no effect.
        /// </summary>
        private static void AddDevCardToPlayer( CommonGameState gameState, CommonGameActionState actionState, GameStateValues gameStateValue, DevelopmentCardType cardType )
        {
            if ( CyrevioGameUtils.IsBaseGame( gameState.CyrevioGameState.StaticState.RuleId ) || CyrevioGameUtils.IsSeafarerExpansion( gameState.CyrevioGameState.StaticState.RuleId ) )
            {
                foreach ( DevelopmentCard card in actionState.CyrevioGameActionState.AsCheatingState.DevCards[gameStateValue] )
                {
                    GameCard newCard = GameCard.CreateEmpty();
                    newCard.AsDevelopmentCard = card;
                    // The card type is always set from the case that called this helper, whatever
                    // the supplied card held.
                    newCard.AsDevelopmentCard.CardType = cardType;
                    newCard.Type = GameCardType.DevelopmentCard;
                    // The receiver is read again from the cheating state, which is the same
                    // TargetPlayerId that ApplyGiveAction uses.
                    InventoryOperations.AddCardToPlayer( newCard, actionState.CyrevioGameActionState.AsCheatingState.TargetPlayerId, gameState.CyrevioGameState );
                }
            }
        }

        /// <summary>
        /// Progress cards are granted only under the CAK or CAK plus seafarer rule sets.
        /// </summary>
        private static void AddProgressCardToPlayer( CommonGameState gameState, CommonGameActionState actionState, GameStateValues gameStateValue, ProgressCardType cardType )
        {
            if ( CyrevioGameUtils.IsCakOrCakSfExpansion( gameState.CyrevioGameState.StaticState.RuleId ) )
            {
                foreach ( ProgressCard card in actionState.CyrevioGameActionState.AsCheatingState.ProgressCards[gameStateValue] )
                {
                    GameCard newCard = GameCard.CreateEmpty();
                    newCard.AsProgressCard = card;
                    // As with dev cards, the type comes from the calling case.
                    newCard.AsProgressCard.CardType = cardType;
                    newCard.Type = GameCardType.ProgressCard;
                    InventoryOperations.AddCardToPlayer( newCard, actionState.CyrevioGameActionState.AsCheatingState.TargetPlayerId, gameState.CyrevioGameState );
                }
            }
        }

        /// <summary>
        /// The dice change only when exactly one parameter is supplied; any other count leaves them
        /// untouched. Example: a single Dice parameter with Amount {3, 4} makes DiceValues [3, 4].
        /// </summary>
        private static void ApplyDiceAction( CommonGameState gameState, CommonGameActionState actionState)
        {
            CheatingGameActionState cheatingState = actionState.CyrevioGameActionState.AsCheatingState;

            if(cheatingState.ParameterList.Count == 1)
            {
                // Creating the list when it is null lets the Clear and Add calls below work.
                if (gameState.CyrevioGameState.Match.DiceValues == null )
                {
                    gameState.CyrevioGameState.Match.DiceValues = new System.Collections.Generic.List<int>();
                }
                // The dice are cleared before the type is checked. A single parameter that is not
                // Dice therefore leaves DiceValues empty.
                gameState.CyrevioGameState.Match.DiceValues.Clear();

                if ( cheatingState.ParameterList[0].GameStateValue == GameStateValues.Dice )
                {
                    System.Collections.Generic.List<int> diceValues = cheatingState.ParameterList[0].Amount;
                    // The values are copied one by one into the existing list, so the match keeps
                    // its own list object rather than taking the parameter's.
                    foreach(int i in diceValues)
                    {
                        gameState.CyrevioGameState.Match.DiceValues.Add( i );
                    }
                }
            }
        }
    }
}
