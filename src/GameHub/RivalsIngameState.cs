/*
 * Game state with no behaviour of its own: Start and End invoke the optional completion callback
 * at once, so whatever drives the state change goes on without waiting, while transition checks
 * defer to the base class and Update and Dispose do nothing.
 */
using System;
using Common.Net;
using Common.Unity.UI;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.IngameMenu;
using Rivals.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameBase.Core;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using Action = System.Action;



namespace GameHub {
    public class RivalsIngameState : BaseState {
        public RivalsIngameState(string name) : base(name) { }
        
        public override void Start(Action onDone = null) {
            onDone?.Invoke();
        }

        public override void End(Action onDone = null) {
            onDone?.Invoke();
        }

        public override bool IsTransitionAllowed(BaseState target) {
            return base.IsTransitionAllowed(target);
        }   

        public override void Update() { }

        public override void Dispose() { }
    }

    

}
