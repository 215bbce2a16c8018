/// <summary>The four sprites of an image button.</summary>
[System.Serializable]
public class UIButtonSkin
{
	public string normalSprite = string.Empty;
	public string hoverSprite = string.Empty;
	public string pressedSprite = string.Empty;
	public string disabledSprite = string.Empty;
}
