using UnityEngine;

/// <summary>
/// Holds the widgets of a view in a fixed order, so that code finds them by index.
/// </summary>
public class WidgetsCollector : MonoBehaviour
{
	public Object[] collects;
}
