/*
 * Subscribes a delegate to Trade_HandleOffer actions on the shared UnityPlayerController, keyed by
 * this instance, so that RemoveSubscriptions can later drop every subscription made through it.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;


namespace Cyrevio.GameLogic.Controllers
{
	public class AIPlayerControllerActionListener
	{
		public void StartListenToCounterOffers(UnityPlayerController.GameActionDelegate del)
		{
			UnityPlayerController aiController = UnityPlayerController.Instance;
			aiController.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, del);
		}

		public void RemoveSubscriptions()
		{
			UnityPlayerController playerController = UnityPlayerController.Instance;
			playerController.RemoveSubscriptions(this);
		}  
	}
}
