/*
 * Fills named placeholders in a template file and writes the result to the ai_output folder under
 * the persistent data path. AddVar records each value's string form, and Save replaces every $key$
 * occurrence before writing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using System.IO;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class HtmlTemplate
    {
        private Dictionary<string, string> vars = new Dictionary<string, string>();

        public void AddVar( string key, object value )
        {
            // Adding an existing key overwrites its value. A null value throws
            // NullReferenceException at ToString.
            vars[key] = value.ToString();
        }

        public void Save( string templateFilename, string outputFilename )
        {
            var reportPath = Application.persistentDataPath + "/ai_output";
            if (!Directory.Exists( reportPath ))
            {
                Directory.CreateDirectory( reportPath );
            }

            var templatesPath = "Assets/ai_diag/templates";
            var templateContent = File.ReadAllText( templatesPath + "/" + templateFilename );

            foreach( var kvp in vars )
            {
                // With AddVar("score", 12), each "$score$" in the template becomes "12".
                templateContent = templateContent.Replace( "$" + kvp.Key + "$", kvp.Value );
            }

            File.WriteAllText( reportPath + "/" + outputFilename, templateContent );
        }
    }
}
