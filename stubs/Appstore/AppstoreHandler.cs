// Replacement for the native app-store plug-in: Singleton<T> and AppstoreHandler opening market:// store pages.
using UnityEngine;

/// <summary>A behaviour with one instance: the scene's one, or a new object carrying it.</summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}

/// <summary>Opens an app's page in the store.</summary>
public class AppstoreHandler : Singleton<AppstoreHandler>
{
	public void openAppInStore(string appID)
	{
		Application.OpenURL("market://details?id=" + appID);
	}
}
