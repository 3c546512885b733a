/*
 * Reads the "playerData" list from a GameSparks payload into per-player kick timer entries. When
 * the flag or the timer comes back null, it falls back to false and to -1, so -1 marks a missing
 * timer.
 */
using System.Collections.Generic;
using GameSparks.Core;

namespace Common.Net {
	public struct PlayerKickTimerData {
		public string playerID;
		public bool isKickTimerRunning;
		public float playerTimer;

		public static List<PlayerKickTimerData> GetListFromGameSparksData(GSData data) {
			List<PlayerKickTimerData> returnList = new List<PlayerKickTimerData>();

			List<GSData> list = data.GetGSDataList("playerData");
			foreach(GSData d in list) {
				PlayerKickTimerData obj = new PlayerKickTimerData();
				obj.playerID = d.GetString("playerId");
				obj.isKickTimerRunning = d.GetBoolean("isKickTimerRunning") ?? false;
				obj.playerTimer = d.GetFloat("playerTimer") ?? -1.0f;
				returnList.Add(obj);
			}
			return returnList;
		}
	}
}
