/// <summary>
/// The card info page that shows the card a card ranks up into. This program holds no view of it:
/// pushing it is logged as a missing page.
/// </summary>
public class UIRankUpInfoPage : UICardInfoPage
{
}
