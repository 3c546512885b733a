/*
 * Turns chat messages that begin with a slash into cheat game actions. Init subscribes to two
 * cheat action ids, and their callbacks store or clear the action state the controller offers.
 * When CanCheat is set and a state is stored, HandleMessage first swaps exact shortcut text for
 * its full command. It then lets CheatMessageAnalyser fill that state, or
 * RivalsCheatMessageAnalyser when the state has no Cyrevio part, and plays the state if the
 * analyser accepts it. CheatMessageAnalyser splits the text into a command name and tokens, and
 * groups the tokens into name-plus-amounts parameters. For Give it also resolves the target player
 * and creates development and progress cards.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.IngameOptions;
using Common.Unity.Utilities;
using Common.GameLogic.Controllers;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Cheating;
using Cyrevio.GameLogic.Utilities;
using Rivals.GameLogic.Model;

public class ChatCheatingComponent : MonoBehaviourSingleton<ChatCheatingComponent>
{
    /// <summary>
    /// This is the one switch besides an offered cheat action. It starts false and nothing in this
    /// class sets it, so it must be turned on from outside before HandleMessage does anything.
    /// </summary>
    public bool CanCheat
    {
        get
        {
            return canCheat;
        }
        set
        {
            canCheat = value;
        }
    }

    [SerializeField]
    private bool CheatInEditor = false;

    /// <summary>
    /// These are whole-message aliases set in the inspector. A message exactly equal to shortcut
    /// (case-sensitive) is replaced by fullcheat before parsing.
    /// </summary>
    [SerializeField]
    private List<CyrevioCheatShortcut> Shortcuts = new List<CyrevioCheatShortcut>();

    private bool canCheat = false;
    /// <summary>
    /// This is the state offered by the controller, set and cleared by the availability callbacks.
    /// The same object is filled by the analyser and passed to PlayAction.
    /// </summary>
    private CommonGameActionState cheatActionState = null;

    [Serializable]
    private struct CyrevioCheatShortcut
    {
        public string shortcut;
        public string fullcheat;
    }

    /// <summary>
    /// Both the Cyrevio and the Rivals cheat id are wired to the same pair of callbacks, so
    /// whichever one the controller offers ends up in cheatActionState. This must run before
    /// HandleMessage can succeed.
    /// </summary>
    public void Init(IngameOptionsScreen socialLogScreen)
    {
        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Cheat), this, OnCheatActionAvailable);
        UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Cheat), this, OnCheatNotActionAvailable);
        UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Cheat_CommandLine), this, OnCheatActionAvailable);
        UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Cheat_CommandLine), this, OnCheatNotActionAvailable);
    }

    /// <summary>
    /// Returns true only when the text was turned into an accepted cheat and played. Returns false
    /// when cheating is off, no cheat action is offered, or the analyser rejects the text.
    /// </summary>
    public bool HandleMessage(string message)
    {
        if (CanCheat && cheatActionState != null)
        {
            string newMessage = message;

            // The loop has no break, so if several shortcuts share the same text, the last one in
            // the list wins.
            foreach (CyrevioCheatShortcut shortcut in this.Shortcuts)
            {
                if (shortcut.shortcut == message)
                {
                    newMessage = shortcut.fullcheat;
                }
            }

            bool canAddCheat = false;
            // A state without a Cyrevio part is handed to the Rivals analyser instead.
            if (cheatActionState.CyrevioGameActionState != null)
            {
                canAddCheat = CheatMessageAnalyser.SetupAction(newMessage, cheatActionState);
            }
            else
            {
                canAddCheat = RivalsCheatMessageAnalyser.SetupAction(newMessage, cheatActionState);

            }

            if (canAddCheat)
            {
                UnityPlayerController.Instance.PlayAction(cheatActionState);
            }

            return canAddCheat;
        }
        return false;
    }

    private void OnCheatActionAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
    {
        this.cheatActionState = state;
    }

    private void OnCheatNotActionAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
    {
        this.cheatActionState = null;
    }
}

/* Sample Command:      			    /Give Player 1 Wood 5 Brick 1
 * Number format:       			    /command Parameter PlayerID Amount ResourceEnum Amount ResourceEnum ... Player PlayerID
 * Example Diceresult:  			    /DiceResult Player 1 5 6 
 * Example Command:     			    /Give Player 1 Wood 1 Sheep 2
 * Backup Sample Command for testing:   /Give Player 1 Wood 10000 Brick 10000 Sheep 10000 Golem 10000 Knight 10000 Ore 10000 KnightDevCard 1 KnightDevCard 1 MonopolyDevCard 1 VictoryDevCard 1 RoadBuildDevCard 1 KnightDevCard 2 KnightDevCard 3 KnightDevCard 4 KnightDevCard 5 KnightDevCard 13 YearOfPlentyDevCard 1 YearOfPlentyDevCard 1 Merchant 1 Medicine 1 CommercialHarbor 1 Warlord 1 Engineer 1 Constitution 1 Wedding 1 Diplomat 1 Inventor 1 Crane 1 Mining 1 Saboteur 1 MasterMerchant 1 TradeMonopoly 1 Intrigue 1 RoadBuilding 1 Smith 1 ResourceMonopoly 1 MerchantFleet 1 Spy 1 Irrigation 1 Bishop 1 Printer 1 Deserter 1 Alchemist 1 RoadBuildDevCard 2 RoadBuildDevcard 3 RoadBuildDevcard 4 RoadBuildDevcard 5 RoadBuildDevcard 6 RoadBuildDevcard 7 MonopolyDevCard 2 MonopolyDevcard 3
 */
public class CheatMessageAnalyser
{
    /* Sets the CyrevioGameActionState depending on the Chatmessage.
     * /command param1 param2 paramN 
     */
    public static bool SetupAction(string message, CommonGameActionState cheatActionState)
    {
        // Text without a leading slash is ordinary chat and is rejected without touching the
        // state.
        if (message.StartsWith("/"))
        {
            // Trim removes slashes at both ends, so "/Give Player 1/" becomes "Give Player 1".
            // Splitting on single spaces leaves empty tokens where spaces are doubled.
            string trimmedMessage = message.Trim('/');
            List<string> messageList = new List<string>(trimmedMessage.Split(' '));

            // Split always returns at least one element, so the first token is always taken as the
            // command and the rest stay as parameters.
            if (messageList.Count > 0)
            {
                string command = messageList[0];
                messageList.RemoveAt(0);

                FillActionWithParamter(cheatActionState, command, messageList);
            }

            // Acceptance needs at least one parameter token and a known command. A bare
            // "/DiceResult" is rejected even though CheatAction has already been written into the
            // state.
            if (messageList.Count > 0 && cheatActionState.CyrevioGameActionState.AsCheatingState.CheatAction != CheatAction.Undefined)
            {
                return true;
            }
        }
        return false;
    }


    // Get CheatActionId from the chatmessage
    private static CheatAction GetCommandIdFromString(string command)
    {
        // Matching against the enum names is case-insensitive, so "give" and "GIVE" both yield
        // Give; unknown names yield Undefined.
        foreach (var enumValue in (CheatAction[])Enum.GetValues(typeof(CheatAction)))
        {
            if (enumValue.ToString().ToLower() == command.ToLower())
            {
                return enumValue;
            }
        }

        return CheatAction.Undefined;
    }

    /* Sets the actionState depending on the Chatmessage.
     * Commands is the first parameter, rest of the params is decode with existing method
     */
    private static void FillActionWithParamter(CommonGameActionState commonActionState, string command, List<string> parameters)
    {
        CheatAction action = GetCommandIdFromString(command);
        // The action is stored even when it is Undefined.
        commonActionState.CyrevioGameActionState.AsCheatingState.CheatAction = action;
        // Only Give and DiceResult parse their parameters; any other command leaves ParameterList
        // untouched.
        switch (action)
        {
            case CheatAction.Give:
                // Parameters must be parsed first, because target resolution and card creation
                // both read ParameterList.
                FillCommandPairParameters(commonActionState, parameters);
                UpdateCommandWithTargetPlayer(commonActionState);
                UpdateStateWithCards(commonActionState.CyrevioGameActionState.AsCheatingState);
                break;
            case CheatAction.DiceResult:
                FillCommandPairParameters(commonActionState, parameters);
                break;
        }
    }

    /* fills the state with parameters in the form ConstantStringValue PlayerID
	 * or
	 * ConstantStringValue Amount ResourceEnum[...](enums can only be input more than 12times moreoften than one enum is wanted)
	 */
    private static void FillCommandPairParameters(CommonGameActionState cheatActionState, List<string> parameters)
    {
        // Each pass takes parameters[i] as a name and reads the numbers after it into amountList.
        // It then moves i so the loop's increment lands on the next name. Parameters are appended
        // to ParameterList, which is never cleared here.
        for (int i = 0; i < parameters.Count; i++)
        {

            // A name that is not recognised becomes Undefined and is still added as a parameter.
            GameStateValues result = GetGameStateValueFromParam(parameters[i]);
            List<int> amountList = new List<int>();
            // The default amount is 1 when no number follows a name; a trailing "Wood" gives [1].
            amountList.Add(1);
            int amountListIterator = 0;
            while (parameters.Count > i + amountListIterator + 1)
            {
                try
                {
                    string parameter = parameters[i + amountListIterator + 1];
                    amountList[amountListIterator] = Convert.ToInt32(parameter);
                    amountListIterator++;
                    if (parameters.Count > i + amountListIterator + 1)
                    {
                        // A slot is added before it is known whether the next token is numeric. So
                        // "Player 1 Wood 5" yields Player [1, 0] and Wood [5], while
                        // "KnightDevCard 1 2" yields [1, 2].
                        amountList.Add(0);
                    }
                    else
                    {
                        // The last token has been consumed, and moving i past it also ends the
                        // outer for loop.
                        i += amountListIterator;
                    }
                }
                catch
                {
                    // A non-numeric token ends the run of numbers. i skips only the numbers read,
                    // so the for increment makes that token the next name.
                    i += amountListIterator;
                    Debug.LogError("Amount value could not be parsed!");
                    break;
                }
            }
            CheatingParameter newCheatParameter = CheatingParameter.CreateEmpty();
            newCheatParameter.Amount = amountList;
            newCheatParameter.GameStateValue = result;
            cheatActionState.CyrevioGameActionState.AsCheatingState.ParameterList.Add(newCheatParameter);
        }
    }

    /* Creates a ProgressCard and adds it to the state
     */
    private static void GenerateProgressCard(GameStateValues cheatingParamter, CheatingGameActionState cheatActionState, CityImprovementType categoryType)
    {
        // Each call creates exactly one card with a fresh id, whatever the parameter's amount.
        ProgressCard card = ProgressCard.CreateEmpty();
        card.Id = ProgressCardStacks.CheatCreateNextCardId();
        card.CategoryType = categoryType;
        // Cards are grouped under their parameter value, and a key's list is created on first use.
        if (!cheatActionState.ProgressCards.ContainsKey(cheatingParamter))
        {
            cheatActionState.ProgressCards.Add(cheatingParamter, new List<ProgressCard>());
        }
        cheatActionState.ProgressCards[cheatingParamter].Add(card);
    }

    /* Basic logic for generating the resource and Dev cards.
     * Given cards will not be part of any resource deck.
     */
    private static void UpdateStateWithCards(CheatingGameActionState cheatActionState)
    {
        // Parameters that are neither development nor progress card values, such as resources or
        // the player id, create no cards here.
        foreach (var param in cheatActionState.ParameterList)
        {
            if (param.GameStateValue == GameStateValues.KnightDevCard ||
                param.GameStateValue == GameStateValues.MonopolyDevCard ||
                param.GameStateValue == GameStateValues.RoadBuildDevCard ||
                param.GameStateValue == GameStateValues.VictoryDevCard ||
                param.GameStateValue == GameStateValues.YearOfPlentyDevCard)
            {

                // Only the first amount counts. "KnightDevCard 3" creates three cards, each with
                // its own id; an amount of 0 or less creates none, and repeated entries add to the
                // same list.
                for (int i = 0; i < param.Amount[0]; i++)
                {
                    Cyrevio.GameLogic.Model.DevelopmentCard newDevCard = Cyrevio.GameLogic.Model.DevelopmentCard.CreateEmpty();
                    newDevCard.BoughtInTurn = -1;
                    newDevCard.Id = DevelopmentCardDefinition.CheatCreateNextCardId();
                    if (!cheatActionState.DevCards.ContainsKey(param.GameStateValue))
                    {
                        cheatActionState.DevCards.Add(param.GameStateValue, new List<Cyrevio.GameLogic.Model.DevelopmentCard>());
                    }
                    cheatActionState.DevCards[param.GameStateValue].Add(newDevCard);
                }
            }
            else if (param.GameStateValue == GameStateValues.Alchemist ||
                param.GameStateValue == GameStateValues.Crane ||
                param.GameStateValue == GameStateValues.Engineer ||
                param.GameStateValue == GameStateValues.Inventor ||
                param.GameStateValue == GameStateValues.Irrigation ||
                param.GameStateValue == GameStateValues.Medicine ||
                param.GameStateValue == GameStateValues.Mining ||
                param.GameStateValue == GameStateValues.Printer ||
                param.GameStateValue == GameStateValues.RoadBuilding)
            {
                // Progress cards are created one per parameter, so "Spy 5" still makes one card.
                // The three branches differ only in the category stamped on the card.
                GenerateProgressCard(param.GameStateValue, cheatActionState, CityImprovementType.Science);
            }
            else if (param.GameStateValue == GameStateValues.Smith ||
                param.GameStateValue == GameStateValues.Bishop ||
                param.GameStateValue == GameStateValues.Constitution ||
                param.GameStateValue == GameStateValues.Deserter ||
                param.GameStateValue == GameStateValues.Diplomat ||
                param.GameStateValue == GameStateValues.Intrigue ||
                param.GameStateValue == GameStateValues.Saboteur ||
                param.GameStateValue == GameStateValues.Spy ||
                param.GameStateValue == GameStateValues.Warlord ||
                param.GameStateValue == GameStateValues.Wedding)
            {
                GenerateProgressCard(param.GameStateValue, cheatActionState, CityImprovementType.Politics);
            }
            else if (param.GameStateValue == GameStateValues.CommercialHarbor ||
                param.GameStateValue == GameStateValues.MasterMerchant ||
                param.GameStateValue == GameStateValues.Merchant ||
                param.GameStateValue == GameStateValues.MerchantFleet ||
                param.GameStateValue == GameStateValues.ResourceMonopoly ||
                param.GameStateValue == GameStateValues.TradeMonopoly)
            {
                GenerateProgressCard(param.GameStateValue, cheatActionState, CityImprovementType.Trade);
            }
        }
    }

    // Gets the GameStateValue enum equivalent from the chatmessage
    private static GameStateValues GetGameStateValueFromParam(string parameter)
    {
        // Uses the same case-insensitive name match as the command lookup, with Undefined when
        // nothing matches.
        foreach (var enumValue in (GameStateValues[])Enum.GetValues(typeof(GameStateValues)))
        {
            if (enumValue.ToString().ToLower() == parameter.ToLower())
            {
                return enumValue;
            }
        }
        return GameStateValues.Undefined;
    }

    // At the moment only PlayerId specified params can be the target player.
    // All parameters will be fetched and the final playerId will be set in the state. Last call will be the final playerId!
    private static void UpdateCommandWithTargetPlayer(CommonGameActionState commonActionState)
    {
        // The target defaults to the acting player. Each PlayerId parameter overwrites it with its
        // first amount, so with two such parameters amounted 2 and then 3, the target is 3.
        commonActionState.CyrevioGameActionState.AsCheatingState.TargetPlayerId = commonActionState.PlayerId.Value;
        foreach (var param in commonActionState.CyrevioGameActionState.AsCheatingState.ParameterList)
        {
            if (param.GameStateValue == GameStateValues.PlayerId)
            {
                commonActionState.CyrevioGameActionState.AsCheatingState.TargetPlayerId = param.Amount[0];
            }
        }
    }
}
