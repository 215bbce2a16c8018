/// <summary>The button message a card button may carry; it sends as UIButtonMessage does.</summary>
public class UIButtonMessageEx : UIButtonMessage
{
}
