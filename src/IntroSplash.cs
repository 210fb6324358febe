/*
 * Keeps the splash object alive across scene loads until the main menu raises its exit event;
 * removeSplash then destroys the latest instance.
 */
using UnityEngine;

public class IntroSplash : MonoBehaviour 
{
	private static IntroSplash instance;
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
		instance = this;
		// Removing first avoids a double subscription.
		MainMenu.exitMenu -= removeSplash;
		MainMenu.exitMenu += removeSplash; 
	}

	void OnDestroy()
	{
		MainMenu.exitMenu -= removeSplash;
	}
	
	public static void removeSplash()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}
}
