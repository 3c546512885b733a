namespace Rivals.Unity
{
	// The colours a highlight type is mapped to in RivalsResourceColorMapping (each is given its Color there).
	public enum RivalsHighlightColor
	{
		/// <summary>
		/// Default is the first member, so it is the value of an unset field of this type.
		/// </summary>
		Default,
		White,
		Green,
		Yellow,
		Red,
		Blue,
	}
}
