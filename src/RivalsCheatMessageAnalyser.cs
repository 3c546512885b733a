/*
 * Parses slash-prefixed chat text into a cheat request on the shared action state. SetupAction
 * strips the slashes and splits on spaces, and FillActionWithParamter maps the first word to a
 * CheatAction by name. For four actions, FillCommandPairParameters then turns the remaining words
 * into value-name and amount entries appended to the state's ParameterList.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model.Cheating;
using UnityEngine;

public class RivalsCheatMessageAnalyser
{
    /// <summary>
    /// Returns true only when the message starts with "/" and its first word names a CheatAction
    /// other than Undefined; other messages leave the state untouched.
    /// </summary>
    public static bool SetupAction(
      string message,
      CommonGameActionState cheatActionState)
    {
        if (message.StartsWith("/"))
        {
            // Trim removes slashes from both ends, so "/drawcard/" gives "drawcard".
            var str = message.Trim('/');
            var list = new List<string>(str.Split(' '));
            if (list.Count > 0)
            {
                var parameterString = list[0];
                list.RemoveAt(0);
                FillActionWithParamter(cheatActionState, parameterString, list);
            }
            if (cheatActionState.RivalsGameActionState.AsCheatingState.CheatAction != CheatAction.Undefined)
                return true;
        }
        return false;
    }

    private static CheatAction GetCommandIdFromString(string command)
    {
        foreach (CheatAction cheatAction in Enum.GetValues(typeof(CheatAction)))
        {
            // The match ignores case, so "dicerESULT" finds DiceResult; when no name matches, the
            // result is Undefined.
            if (cheatAction.ToString().ToLower() == command.ToLower())
                return cheatAction;
        }
        return CheatAction.Undefined;
    }

    private static void FillActionWithParamter(
      CommonGameActionState commonActionState,
      string command,
      List<string> parameters)
    {
        var commandIdFromString = GetCommandIdFromString(command);
        // The action is stored even when it is Undefined or not one of the four cases below, whose
        // parameters are otherwise ignored.
        commonActionState.RivalsGameActionState.AsCheatingState.CheatAction = commandIdFromString;
        switch (commandIdFromString)
        {
            case CheatAction.DiceResult:
                FillCommandPairParameters(commonActionState, parameters);
                break;
            case CheatAction.EventCard:
                FillCommandPairParameters(commonActionState, parameters);
                break;
            case CheatAction.DrawCard:
                FillCommandPairParameters(commonActionState, parameters);
                break;
            case CheatAction.TurnResources:
                FillCommandPairParameters(commonActionState, parameters);
                break;
        }
    }

    private static void FillCommandPairParameters(
      CommonGameActionState cheatActionState,
      List<string> parameters)
    {
        // Each value name is followed by zero or more whole numbers that form its Amount list; for
        // example, ["wood","3","4"] gives wood with [3,4], while ["wood"] keeps the default amount
        // [1].
        for (var index1 = 0; index1 < parameters.Count; index1++)
        {
            var gameStateValueFromParam = GetGameStateValueFromParam(parameters[index1]);
            var intList = new List<int>();
            intList.Add(1);
            var index2 = 0;
            while (parameters.Count > index1 + index2 + 1)
            {
                try
                {
                    var index3 = index1 + index2 + 1;
                    var s = parameters[index3];
                    intList[index2] = Convert.ToInt32(s);
                    ++index2;
                    if (parameters.Count > index1 + index2 + 1)
                    {
                        intList.Add(0);
                    }
                    else
                    {
                        // Advancing index1 past the consumed numbers lets the for loop's increment
                        // land on the next name.
                        index1 += index2;
                    }
                }
                catch
                {
                    // A token that fails to parse ends this amount list, and the next pass reads
                    // that token as a value name.
                    index1 += index2;
                    Debug.LogError("Amount value could not be parsed!");
                    break;
                }
            }
            var cheatingParameter = CheatingParameter.CreateEmpty();
            cheatingParameter.Amount = intList;
            cheatingParameter.GameStateValue = gameStateValueFromParam;
            cheatActionState.RivalsGameActionState.AsCheatingState.ParameterList.Add(cheatingParameter);
        }
    }

    private static GameStateValues GetGameStateValueFromParam(
      string parameter)
    {
        // The lookup uses the same case-insensitive match as for commands; an unknown name gives
        // Undefined but still produces a parameter entry.
        foreach (GameStateValues gameStateValues in Enum.GetValues(typeof(GameStateValues)))
        {
            if (gameStateValues.ToString().ToLower() == parameter.ToLower())
                return gameStateValues;
        }
        return GameStateValues.Undefined;
    }
}
