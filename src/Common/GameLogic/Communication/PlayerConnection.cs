using Common.GameLogic.Controllers;
using Common.GameLogic.Model;

namespace Common.GameLogic.Communication
{
    /// <summary>
    /// This class connects inputs and outputs of gamelogic and  PlayerConnectionTransport
    /// </summary>
    public class PlayerConnection
    {
        /// <summary>
        /// Creates a new player connection for the playercontroller
        /// </summary>
        /// <param name="communicationId">A communication id (must be the same as the PlayerConnection of the other host)</param>
        /// <param name="transport">Communication partner</param>
        public PlayerConnection(string communicationId, PlayerConnectionTransport transport, PlayerController playerController)
        {
            CommunicationId = communicationId;
            PlayerController = playerController;
            GameLogic = null;
            Transport = transport;

            // Registration is skipped if playerController is null. GameLogic stays null for this
            // connection.
            RegisterInPlayerController();
        }
        /// <summary>
        /// Creates a new player connection for the GameLogic
        /// </summary>
        /// <param name="communicationId">A communication id (must be the same as the PlayerConnection of the other host)</param>
        /// <param name="transport">Communication partner</param>
        public PlayerConnection(string communicationId, PlayerConnectionTransport transport, GameLogic gameLogic)
        {
            CommunicationId = communicationId;
            PlayerController = null;
            GameLogic = gameLogic;
            Transport = transport;

            // Registration is skipped if gameLogic is null. PlayerController stays null for this
            // connection.
            RegisterInGameLogic();
        }
        /// <summary>
        /// creates a PlayerConnection which isn't connected to the PlayerController or GameLogic.        
        /// </summary>
        /// <param name="communicationId">A communication id (must be the same as the PlayerConnection of the other host)</param>
        /// <param name="transport">Communication partner</param>
        public PlayerConnection(string communicationId, PlayerConnectionTransport transport)
        {
            // This constructor links to neither side. CreateAndAttach uses it and then sets and
            // registers both sides.
            CommunicationId = communicationId;
            Transport = transport;
        }

        /// <summary>
        /// Id used to identify the pair of PlayerConnections
        /// </summary>
        public string CommunicationId { get; private set; }

        /// <summary>
        /// Transport. Can be changed in any time
        /// </summary>
        public PlayerConnectionTransport Transport { get; set; }

        /// <summary>
        /// Playercontroller (can be null)
        /// </summary>
        public PlayerController PlayerController { get; private set; }

        /// <summary>
        /// Gamelogic (can be null)
        /// </summary>
        public GameLogic GameLogic { get; private set; }

        /// <summary>
        /// Attachs an PlayerConnection to a PlayerController and a GameLogic
        /// </summary>
        /// <param name="communicationId">A communication id (must be the same as the PlayerConnection of the other host)</param>
        /// <param name="playerConnectionTransport">Communication partner</param>
        /// <param name="networkPlayerController">Playercontroller</param>
        /// <param name="gameLogic">Gamelogic</param>
        public static void CreateAndAttach(string communicationId, PlayerConnectionTransport playerConnectionTransport, PlayerController networkPlayerController, GameLogic gameLogic)
        {
            // Both sides are assigned before registering because each Register method skips a null
            // side. The player controller is registered before the game logic. The new connection
            // is not returned, so it can only be reached through those registrations.
            PlayerConnection bcPlayerConnection = new PlayerConnection(communicationId, playerConnectionTransport);
            bcPlayerConnection.PlayerController = networkPlayerController;
            bcPlayerConnection.GameLogic = gameLogic;
            bcPlayerConnection.RegisterInPlayerController();
            bcPlayerConnection.RegisterInGameLogic();
            
        }
        /// <summary>
        /// Deregisters PlayerConnection from PlayerController     
        /// </summary>
        public void UnregisterFromPlayerController()
        {
            if (PlayerController != null)
            {
                PlayerController.UnregisterPlayerConnection(this);
            }
            // This is an exact type match, so a subclass of GameSparksConnectionTransport does not
            // match and keeps its listener. It runs whether or not PlayerController was null.
            if (Transport != null && Transport.GetType() == typeof(GameSparksConnectionTransport))
            {
                (Transport as GameSparksConnectionTransport).RemoveListener();
            }
        }

        private void RegisterInPlayerController()
        {
            if (PlayerController != null)
            {
                PlayerController.RegisterPlayerConnection(this);
            }
        }

        private void RegisterInGameLogic()
        {
            if (GameLogic != null)
            {
                GameLogic.LinkPlayerConnection(this);
            }
        }
    }
}
