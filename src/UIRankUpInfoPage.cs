/// <summary>
/// The card info page that shows the card a card ranks up into.
/// </summary>
public class UIRankUpInfoPage : UICardInfoPage
{
}
