using UnityEngine;

/// <summary>A component that provides a page's list data.</summary>
public abstract class UIDataProvider : MonoBehaviour, IDataProvider
{
	public abstract object[] getData(params object[] parameters);
}
