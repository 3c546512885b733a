/*
 * Serves the server environment and the API key and secret. Each starts from the value set on the
 * component and can be overridden by command-line arguments. The arguments are parsed lazily, the
 * first time any of the three is read, and only once. After that the stored values are returned.
 */
using System;
using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>The GameSparks environment the game talks to.</summary>
    public enum ServerEnvironment
    {
        Development,
        Staging,
        Production
    }

    /// <summary>
    /// The start options of the game: the server environment and the GameSparks key and secret, as set on the
    /// component, or given on the command line as "-environment Staging", "-apiKey KEY", "-apiSecret SECRET".
    /// </summary>
    public class CommandLineController : MonoBehaviourSingleton<CommandLineController>
    {
        [SerializeField]
        private ServerEnvironment environment = ServerEnvironment.Development;
        [SerializeField]
        private string apiKey = string.Empty;
        [SerializeField]
        private string apiSecret = string.Empty;

        /// <summary>
        /// This is set once the command line has been parsed, so later reads skip parsing.
        /// </summary>
        private bool argumentsRead;

        public ServerEnvironment Environment
        {
            get
            {
                ReadArguments();
                return environment;
            }
        }

        public bool IsProductionEnvironment
        {
            get { return Environment == ServerEnvironment.Production; }
        }

        public bool IsStagingEnvironment
        {
            get { return Environment == ServerEnvironment.Staging; }
        }

        public string ApiKey
        {
            get
            {
                ReadArguments();
                return apiKey;
            }
        }

        public string ApiSecret
        {
            get
            {
                ReadArguments();
                return apiSecret;
            }
        }

        private void ReadArguments()
        {
            if (argumentsRead)
            {
                return;
            }
            // The flag is set before parsing, so even a run that finds no matching flags is not
            // repeated.
            argumentsRead = true;
            ApplyArguments(System.Environment.GetCommandLineArgs());
        }

        private void ApplyArguments(string[] args)
        {
            // Each argument is paired with the one after it. A flag given as the last argument has
            // no value and is ignored. If a flag repeats, the later value wins.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                string value = args[i + 1];
                // Flag names match regardless of case, so "-APIKEY" and "-apiKey" both count.
                switch (args[i].ToLowerInvariant())
                {
                    case "-environment":
                        ServerEnvironment parsed;
                        // The value parses case-insensitively. For example, "-environment staging"
                        // yields Staging. An unparsable value only logs a warning and keeps the
                        // earlier environment.
                        if (Enum.TryParse(value, true, out parsed))
                        {
                            environment = parsed;
                        }
                        else
                        {
                            Debug.LogWarning("Unknown environment " + value);
                        }
                        break;
                    case "-apikey":
                        apiKey = value;
                        break;
                    case "-apisecret":
                        apiSecret = value;
                        break;
                }
            }
        }
    }
}
