/*
 * Custom match set-up for the Rivals base game. It fixes the expansion, names RivalsModeSelect as
 * its last main state, and bounds the player count at 2 from both sides.
 */
using Common.Net;

namespace GameHub.States
{
    public class RivalsCustomMatchState : BaseCustomMatchState
    {
        public RivalsCustomMatchState(string name)
            : base(name)
        {

        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.RivalsBaseGame; }
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.RivalsModeSelect; }
        }

        // Rivals is a game of two
        protected override int MinPlayers
        {
            get { return 2; }
        }

        protected override int GetMaxPlayers()
        {
            return 2;
        }
    }
}
