namespace Common.GameLogic.Actions
{
	/// The zero-based player ids of a two-player game (Rivals)
	public enum CPlayerIndices
	{
		/// <summary>
		/// firstPlayer is also default(CPlayerIndices).
		/// </summary>
		firstPlayer = 0,
		secondPlayer = 1,
	}
}
