using System;
using Common.Ai;
using Common.Cinematics.Model;
using Common.Google.Analytics;
using Common.InAppPurchasing;
using Common.Loca;
using Common.Logging;
using Common.Net;
using Common.PhotonLobby;
using Common.Unity.Cinematics;
using Common.Unity.GUI;
using Common.Unity.Jukebox;
using Common.Unity.PhotonLobby;
using Common.Unity.UI;
using Common.Unity.Utilities;
using Common.Utils;
using Common.Vendors.GameSparks;
using Common.Vendors.GameSparks.RuntimeAndThinClient.Model;
using GameHub.Profile;
using GameHub.RivalsGameHub;
using Rivals.Drafting;
using Rivals.GameLogic.Model;
using Rivals.IngameMenu;
using Rivals.Unity;
using Rivals.Unity.Animations;
using Rivals.Unity.AnimChroma;
using Rivals.Unity.Pecs;
using Rivals.Unity.Pecs.Layers;
using Rivals.Unity.Pecs.NodeEditor;
using Rivals.Unity.Pecs.Systems;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameBase.Core;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using Action = System.Action;
using Common.Vendors.GameSparks.RuntimeAndThinClient.Responses;


using XLog = Common.Logging.DLog;

namespace GameHub {
    public class RivalsIngameState : BaseState {
        public RivalsIngameState(string name) : base(name) { }
        
        public override void Start(Action onDone = null) {
            onDone();
        }

        public override void End(Action onDone = null) {
            onDone();
        }

        public override bool IsTransitionAllowed(BaseState target) {
            return base.IsTransitionAllowed(target);
        }   

        public override void Update() { }

        public override void Dispose() { }
    }

    

}
