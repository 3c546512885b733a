/*
 * Builds, by reflection over its own assembly, the table that maps each game action id to
 * delegates bound to its action class's public static methods. A class name picks the game and the
 * member of that game's action id enum. Bind then finds each named method with exactly the
 * parameter list of its delegate type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Common.GameLogic.Actions {
    public static partial class GameActionMapping {
        /// <summary>
        /// Maps each action id to the static methods of its action class: CyrevioBase_RollDice_GameAction plays
        /// CyrevioGameActionId.Base_RollDice, RivalsBase_RollDice_GameAction plays RivalsGameActionId.Base_RollDice.
        /// </summary>
        static Dictionary<CommonActionId, ActionClassDelegate> GenerateActionClassDelegates() {
            var mappings = new Dictionary<CommonActionId, ActionClassDelegate>();
            // Group 1 picks the game, and group 2 must be a member name of that game's action id
            // enum. Classes that match the pattern but name no member are skipped.
            var actionClassName = new Regex("^(Cyrevio|Rivals)(.+)_GameAction$");
            foreach (Type type in typeof(GameActionMapping).Assembly.GetTypes()) {
                Match match = actionClassName.Match(type.Name);
                if (!match.Success) {
                    continue;
                }
                CommonActionId id = null;
                CyrevioGameActionId cyrevioId;
                RivalsGameActionId rivalsId;
                if (match.Groups[1].Value == "Cyrevio" && Enum.TryParse(match.Groups[2].Value, out cyrevioId)) {
                    id = CommonActionId.AsCyrevioId(cyrevioId);
                } else if (match.Groups[1].Value == "Rivals" && Enum.TryParse(match.Groups[2].Value, out rivalsId)) {
                    id = CommonActionId.AsRivalsId(rivalsId);
                }
                if (id == null) {
                    continue;
                }
                // Assigning by index means that a later class mapping to an equal id replaces the
                // earlier one instead of throwing.
                mappings[id] = new ActionClassDelegate(
                    Bind<ActionClassDelegate.ValidContextsDelegate>(type, "ValidContexts"),
                    Bind<ActionClassDelegate.GenerateAllDelegate>(type, "GenerateAll"),
                    Bind<ActionClassDelegate.IsValidDelegate>(type, "IsValid"),
                    Bind<ActionClassDelegate.ApplyDelegate>(type, "Apply"),
                    Bind<ActionClassDelegate.PlayTypeDelegate>(type, "PlayType"),
                    Bind<ActionClassDelegate.ContextCommandOnExitDelegate>(type, "ContextCommandOnExit"));
            }
            return mappings;
        }

        static T Bind<T>(Type actionClass, string name) where T : class {
            // The parameters of the delegate type's Invoke give the exact signature to look for,
            // so an overload with other parameters is not picked.
            Type[] parameters = typeof(T).GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
            MethodInfo method = actionClass.GetMethod(name, BindingFlags.Public | BindingFlags.Static, null, parameters, null);
            // A class without the method gives null for that delegate. A method that is found but
            // has an incompatible return type makes CreateDelegate throw.
            return method == null ? null : Delegate.CreateDelegate(typeof(T), method) as T;
        }
    }
}
