// Stand-in for the native plugins' singleton base: the one behaviour of that type, created when first asked or after it was destroyed.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	// Looked up in the scene each time (nothing static survives a scene reset); == null is true for destroyed objects.
	public static T instance
	{
		get
		{
			T found = FindObjectOfType<T>();
			if (found == null) found = new GameObject(typeof(T).Name).AddComponent<T>();
			return found;
		}
	}
}
