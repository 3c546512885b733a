/*
 * Common base for stack search overlays, with two empty SetupAndShow overloads: one for a stack
 * search, one for the enemy-hand discard action.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;

using Common.GameLogic.Model;

namespace Rivals.Unity {
	public class RivalsStackSearchBaseUI : RivalsOverlayComponent {
		public virtual void SetupAndShow (RivalsStackSearch search, bool canBeCancelled) {}

		public virtual void SetupAndShow (List<RivalsGameCardState> cards, RivalsHandleEventCardFraternalFeuds actionHandler, CommonGameState commonGameState = null) {}
	}
}
