/*
 * Local transport that also takes actions arriving through the GameSparks listener and hands each
 * one to ReceivePlayAction. InitializeListener and RemoveListener must be called in pairs so the
 * handler is not left subscribed. SendStart passes a Copy of the state straight to ReceiveStart,
 * without byte counting.
 */
using Common.GameLogic.Model;
using Common.Net;
using Thrift.Utilities;

namespace Common.GameLogic.Communication
{
    public class AIGameSparksConnectionTransport : LocalPlayerConnectionTransport
    {
        public void InitializeListener()
        {
            CommonNetworking.Instance.GameSparksListener.ActionPlayedEvent += ReceivePlayAction;
        }

        public void RemoveListener()
        {
            CommonNetworking.Instance.GameSparksListener.ActionPlayedEvent -= ReceivePlayAction;
        }

        public override void SendStart(CommonGameState gameState, int playerId)
        {
            CommonGameState copy = gameState.Copy();
            ReceiveStart(copy, playerId);
        }
    }
}
