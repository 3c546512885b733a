/*
 * Carries one snapshot of lobby state parsed from backend data. Create returns null for null data,
 * which Lobby treats as a reset. Otherwise it reads the game info, lobby and owner ids, invited
 * and joined players, and ready ids from the same GSData object.
 */
using System.Collections.Generic;
using GameSparks.Core;

namespace Common.Net
{
    public class LobbyUpdate
    {
        public LobbyUpdate()
        {
        }

        public MultiplayerGameInformation GameInfo
        {
            get;
            set;
        }

        public string LobbyId
        {
            get;
            set;
        }

        public string OwnerId
        {
            get;
            set;
        }

        public List<PlayerDetails> PlayersInLobby
        {
            get;
            set;
        }

        public List<PlayerDetails> PlayersInvited
        {
            get;
            set;
        }

        public List<string> ReadyPlayerIds
        {
            get;
            set;
        }

        public static LobbyUpdate Create(GSData data)
        {
            if (data == null)
            {
                return null;
            }

            LobbyUpdate lobby = new LobbyUpdate();
            lobby.GameInfo = new MultiplayerGameInformation();
            lobby.GameInfo.UpdateFromGSData(data);
            lobby.LobbyId = data.GetString("lobbyId");
            lobby.OwnerId = data.GetString("ownerId");
            lobby.PlayersInvited = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(data, "invitedPlayers");
            lobby.PlayersInLobby = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(data, "lobbyPlayers");
            lobby.ReadyPlayerIds = data.GetStringList("readyPlayerIds");

            // AI players arrive only as ids and are resolved through the local player collection.
            // They are then appended after the human lobby members, so Lobby counts them as
            // members while its readiness check skips them.
            List<string> aiPlayerIds = data.GetStringList("aiPlayerIds");
            List<PlayerDetails> aiPlayers = PlayerCollection.Instance.GetAiDetailsByIdList(aiPlayerIds);
            lobby.PlayersInLobby.AddRange(aiPlayers);

            return lobby;
        }
    }
}
