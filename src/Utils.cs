using UnityEngine;

namespace Core
{
	public static class Utils
	{
		// The first child of parent, at any depth, with that name; null when there is none.
		public static GameObject FindObject(GameObject parent, string name)
		{
			foreach (Transform child in parent.transform)
			{
				GameObject found = child.gameObject.name == name ? child.gameObject : FindObject(child.gameObject, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			UnityEngine.Debug.LogWarning(message);
		}
	}
}
