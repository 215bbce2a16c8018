/// <summary>The colour tier of a card, lowest first; None is a card without one.</summary>
public enum CardRank
{
	None,
	White,
	Blue,
	Purple,
	Gold,
	Black,
}
