using System.Reflection;
using UnityEngine;

/// <summary>
/// Lets go of the engine objects a script holds, so that what it built can be freed.
/// </summary>
public static class MRelease
{
	/// <summary>Sets every field of the owner that holds an engine object to null.</summary>
	public static void ClearAllObjectPoint(this object owner) {
		for (System.Type t = owner.GetType(); t != null && t.Assembly == typeof(MRelease).Assembly; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (typeof(Object).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) f.SetValue(owner, null);
		}
	}
}

namespace MTools
{
	public static class MonoBehaviourRelease
	{
		/// <summary>MRelease.ClearAllObjectPoint of the script itself.</summary>
		public static void ClearAllObjectPoint(this MonoBehaviour owner) {
			MRelease.ClearAllObjectPoint(owner);
		}
	}
}
