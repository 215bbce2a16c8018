using UnityEngine;

/// <summary>
/// Provider
/// </summary>
public interface IDataProvider
{
	object[]  getData(params object[] parameters);
}
