namespace Rivals.Unity.Components
{
	// A candidate on an empty grid position, or on top of a card already there (e.g. an expansion on a region).
	public enum RivalsCandidateTypes
	{
		/// <summary>
		/// First member, so an unset candidate type reads as BaseCandidate.
		/// </summary>
		BaseCandidate,
		OnTopCandidate,
	}
}
