/*
 * Base behaviour offering game-end helpers: closing the current network challenge and sending a
 * "gameFinished" analytics event.
 */
using Common.Net;
using Common.Unity.Audio;
using Common.Unity.Utilities;
using UnityEngine.Analytics;
using Common.GameLogic;

namespace Common.IngameMenu.Handlers
{
	public class CommonGameEndHandler : UnityEngine.MonoBehaviour
	{
		protected void CloseChallenge()
		{
			CommonNetworking.Instance.MatchConnecting.IsChallengeClosed = true;
		}

		protected void SendAnalyticsGameFinished()
		{
			GameInformation gameInfo = null;
			// Multiplayer takes game info from the network match; otherwise it comes from the
			// local scenario setup.
			if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
			{
				gameInfo = CommonNetworking.Instance.MatchConnecting.GameInfo;
			}
			else
			{
				gameInfo = Common.Unity.ScenarioSetupComponent.Instance.GameInfo;
			}
			Analytics.CustomEvent("gameFinished", gameInfo.CreateUAnalyticsDict());
		}
	}
}
