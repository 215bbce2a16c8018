/// <summary>
/// Names the code compares with under Define. The card types are Game.CardType's, under the names
/// the card info page uses.
/// </summary>
public static class Define
{
	public static class CardType
	{
		public const Game.CardType GENERAL = Game.CardType.General;
	}
}
