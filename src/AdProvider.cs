using System;
using UnityEngine;

/// <summary>
/// Base of one ad service. Each provider lives on its own persistent GameObject named after the
/// service, since some SDKs send their callbacks to a GameObject by name.
/// </summary>
public abstract class AdProvider : MonoBehaviour
{
	public static event Action adOpenedEvent;
	public static event Action adClosedEvent;

	protected string serviceName;

	public static T createInstance<T>() where T : AdProvider
	{
		GameObject providerObject = new GameObject(typeof(T).Name);
		DontDestroyOnLoad(providerObject);

		T provider = providerObject.AddComponent<T>();
		provider.initialize();

		// Renamed after initialize, which sets serviceName; the SDK only calls back later.
		if (!string.IsNullOrEmpty(provider.serviceName))
		{
			providerObject.name = provider.serviceName;
		}

		return provider;
	}

	protected abstract void initialize();

	public abstract bool hasAdPreloaded();

	protected abstract void show();

	/// <summary>
	/// Listeners hear of the ad before it starts, so audio can be muted first.
	/// </summary>
	public void showAndTell()
	{
		if (adOpenedEvent != null)
		{
			adOpenedEvent();
		}

		show();
	}

	protected void signalClose()
	{
		if (adClosedEvent != null)
		{
			adClosedEvent();
		}
	}
}
