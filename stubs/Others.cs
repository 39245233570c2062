// Stand-ins for UnityScript's runtime (UnityScript.Lang.UnityRuntimeServices) and for PlayerPrefsX
// (booleans kept in PlayerPrefs as 1 or 0).
using System.Collections;
using UnityEngine;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object collection) => ((IEnumerable)collection).GetEnumerator();
		/// <summary>Writes a value type back into its collection; objects need nothing.</summary>
		public static void Update(IEnumerator enumerator, object value) { }
	}
}

public static class PlayerPrefsX
{
	public static bool GetBool(string name, bool defaultValue) => PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
	public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);
}
