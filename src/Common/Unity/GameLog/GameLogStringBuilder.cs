using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Unity.GameLog
{
    /// <summary>
    ///     Class used to build log entry strings that consists of multiple strings that need to be assembled via put and
    ///     the params from LString. Sample Sting: "Couldt't start room {0} because player {1} lastly visit the {2}"
    /// </summary>
    class GameLogStringBuilder
    {
        private LString localizedString;
        private List<string> logParameters = new List<string>();
      
        public GameLogStringBuilder(LString value)
        {
            this.localizedString = value;
        }

        public string AlmanacEntryId { get; set; }

        /// <summary>
        /// The function runs right away. Its value is captured now, not when ToString is called.
        /// </summary>
        public void AddParam(Func<string> paramFunction)
        {
            logParameters.Add(paramFunction());
        }

        /// <summary>
        /// Adds the text of another log entry as a param to a log message.
        /// </summary>
        /// <param name="logEntry">instance of string builder to append</param>
        public void AddParam(GameLogStringBuilder logEntry)
        {
            // The nested entry is formatted at the moment it is added.
            AddParam(logEntry.ToString());
        }

        public void AddParam(params string[] parameters)
        {
            foreach (var param in parameters)
            {
                logParameters.Add(param);
            }
        }

        public void AddParam(string param)
        {
            logParameters.Add(param);
        }

        /// <summary>
        /// To create the localized string with place holders
        /// </summary>
        /// <returns>The localized log message.</returns>
        public override string ToString()
        {
            // Parameters fill placeholders in the order added: the first becomes {0}.
            return localizedString.Params(logParameters.ToArray());
        }

    }
}
