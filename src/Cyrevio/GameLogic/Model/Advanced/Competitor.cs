/*
 * Immutable record of a player contesting a corner, holding a competition value and the path that
 * reaches the corner.
 */
namespace Cyrevio.GameLogic.Model.Advanced
{
    public class Competitor
    {
        public Competitor(int playerId, int competition, FastCorner position, CornerPathNode path)
        {
            this.PlayerId = playerId;
            this.Competition = competition;
            this.Corner = position;
            this.PathToCorner = path;
        }

        public int PlayerId { get; private set; }

        public int Competition { get; private set; }

        public FastCorner Corner { get; private set; }

        public CornerPathNode PathToCorner { get; private set; }

        /// <summary>
        /// Builds a new placeholder on each read: player -1, competition 0, no corner and no path.
        /// </summary>
        public static Competitor NoSpecificCompetitor
        {
            get {
                return new Competitor(-1, 0, null, null);
            }
        }
    }
}
