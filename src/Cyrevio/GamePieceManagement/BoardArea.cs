namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// Where a game piece stands: nowhere yet, in the build menu, or on the hex grid of the board.
    /// </summary>
    public enum BoardArea
    {
        NOT_POSITIONED,
        /// <summary>
        /// The aliases share values: NONE equals NOT_POSITIONED, and BOARD and MainBoard equal
        /// HEX_GRID. A switch can name only one of each group.
        /// </summary>
        NONE = NOT_POSITIONED,
        BUILD_MENU,
        HEX_GRID,
        BOARD = HEX_GRID,
        MainBoard = HEX_GRID,
    }
}
