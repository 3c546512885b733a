/*
 * Holds the game's networking services as one static instance and builds them when the component
 * is enabled. OnEnable picks the backend environment from the command-line singleton and copies
 * its key and secret into the GameSparks settings. It then adds the listener, sender, GameSparks
 * runtime, match-connecting and real-time components to this game object and creates the
 * Connection and Lobby objects. Other classes reach these services through Instance, so Instance
 * is assigned before any of them is created.
 */
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase;

namespace Common.Net
{
    public class CommonNetworking : GameComponent<GameRoot>
    {
        [SerializeField]
        private Authentication authentication;
        public Authentication Authentication
        {
            get
            {
                return authentication;
            }
        }

        /// <summary>
        /// Set at the start of OnEnable, because the Connection and Lobby constructors read it
        /// while they run.
        /// </summary>
        public static CommonNetworking Instance { get; set; }

        public LocalPlayer LocalPlayer
        {
            get
            {
                return Authentication.LocalPlayer;
            }
        }

        public Connection Connection { get; private set; }
        public Lobby Lobby { get; private set; }
        public GameSparksUnity GameSparks { get; private set; }
        public MatchConnectingComponent MatchConnecting { get; private set; }
        public GameSparksListener GameSparksListener { get; private set; }
        public GameSparksSender GameSparksSender { get; private set; }
        public RealTimeSessions RealTimeSessions { get; private set; }

        public bool IsConnected
        {
            get
            {
                return Connection.IsConnected;
            }
        }

        private void OnEnable()
        {
            Instance = this;

            // Production and staging differ only in the log message: both turn off Unity logging
            // and clear the preview and debug flags. Any other environment sets both flags and
            // leaves logging as it is.
            if (MonoBehaviourSingleton<CommandLineController>.Instance.IsProductionEnvironment)
            {
                UnityEngine.Debug.logger.logEnabled = false;
                GameSparksSettings.PreviewBuild = false;
                GameSparksSettings.DebugBuild = false;
                Debug.Log("Setting to PRODUCTION LIVE url.");
            }
            else if (MonoBehaviourSingleton<CommandLineController>.Instance.IsStagingEnvironment)
            {
                UnityEngine.Debug.logger.logEnabled = false;
                GameSparksSettings.PreviewBuild = false;
                GameSparksSettings.DebugBuild = false;
                Debug.Log("Setting to STAGING LIVE url.");
            }
            else
            {
                GameSparksSettings.PreviewBuild = true;
                GameSparksSettings.DebugBuild = true;
                Debug.Log("Setting to DEVELOPMENT PREVIEW url.");
            }
            GameSparksSettings.ApiKey = MonoBehaviourSingleton<CommandLineController>.Instance.ApiKey;
            GameSparksSettings.ApiSecret = MonoBehaviourSingleton<CommandLineController>.Instance.ApiSecret;

            // Order matters here. Connection subscribes to GameSparksSender.ErrorEvent in its
            // constructor, and Lobby subscribes to GameSparksListener events and reads
            // Authentication in its constructor, so these components must exist before either
            // object is built.
            GameSparksListener = gameObject.AddComponent<GameSparksListener>();
            GameSparksSender = gameObject.AddComponent<GameSparksSender>();
            GameSparks = gameObject.AddComponent<GameSparksUnity>();
            Connection = new Connection();
            MatchConnecting = gameObject.AddComponent<MatchConnectingComponent>();
            RealTimeSessions = gameObject.AddComponent<RealTimeSessions>();
            // Lobby is created only once and kept across re-enables, while the components and
            // Connection are added or created again on each enable.
            if (Lobby == null)
                Lobby = new Lobby();
        }
    }
}
