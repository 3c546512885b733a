using GameSparks.Core;
using System.Collections.Generic;
using GameSparks.Api.Messages;

namespace Common.Net {
	/// <summary>
	/// RTSession - Player object, holding player info
	/// </summary>
	public class RTPlayer {
		public string displayName;
		public string playerID;
		public int peerID = -1;

		public RTPlayer(string _displayName, string _id, int _peerID) {
			displayName = _displayName;
			playerID = _id;
			peerID = _peerID;
		}

		/// <summary>
		/// creates a player from given data
		/// either directly from script data, or from nested key if given
		/// </summary>
		public static RTPlayer CreateFromScriptData(GSData data, string listKey = null) {
			if (!string.IsNullOrEmpty (listKey)) {
				//get from subkey
				data = data.GetGSData(listKey);
			}
			// Null here covers both null input and a listKey that was not found; the error is
			// logged and null is returned.
			if (data == null) {
				UnityEngine.Debug.LogErrorFormat("Can't create player from data '{0}', '{1}'", data, listKey);
				return null;
			}

			var displayName = data.GetString("displayName");
			var id = data.GetString("id");
			// peerId is required: if the key is missing, .Value throws.
			var peerID = data.GetInt("peerId").Value;
			return new RTPlayer(displayName, id, peerID);
		}

		/// <summary>
		/// create players list from given data
		/// either directly from script data, or from 'opponents'-key otherwise
		/// </summary>
		public static List<RTPlayer> CreateListFromScriptData(GSData data, string listKey = "opponents") {
			List<RTPlayer> result = new List<RTPlayer>();

			// Null data or a missing list key gives an empty list, never null.
			if (data != null && data.ContainsKey(listKey)) {
				//add from list
				List<GSData> opponents = data.GetGSDataList(listKey);
				foreach(var opponent in opponents) {
					// Each element is read directly, with no nested key.
					var player = CreateFromScriptData(opponent);
					result.Add(player);
				}
			}

			return result;
		}
		
		public static List<RTPlayer> CreateListFromParticipants(GSEnumerable<MatchFoundMessage._Participant> participants) {
			List<RTPlayer> result = new List<RTPlayer>();

			foreach (var participant in participants) {
				// Every participant must carry a PeerId, because .Value throws when it is absent.
				result.Add(new RTPlayer(participant.DisplayName, participant.Id, participant.PeerId.Value));
			}

			return result;
		}
	}
}
