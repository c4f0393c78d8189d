/*
 * Gives each MonoBehaviour type a lazily found, cached scene instance.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T: MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Unity's null check also treats a destroyed object as null, so a destroyed instance
			// is replaced by a fresh search; when none exists, null is returned.
			if ( instance == null )
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
