using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Starts the store with the subscription product and keeps the controller it hands back, so other
/// screens can read product details such as the local price.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public static IStoreController m_StoreController;

	/// <summary>
	/// Product id of the subscription in the store.
	/// </summary>
	public static string subscription = "com.sylavik.truthordare.subscription";

	void Start()
	{
		InitializePurchasing();
	}

	/// <summary>
	/// Asks the store to initialize with the subscription product, unless it already is.
	/// </summary>
	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(subscription, ProductType.Subscription);
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// True once the store has handed over its controller.
	/// </summary>
	public bool IsInitialized()
	{
		return m_StoreController != null;
	}

	/// <summary>
	/// The store is ready: keeps its controller.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("Store ready");
		m_StoreController = controller;
	}

	/// <summary>
	/// The store could not start; the reason is logged and the purchaser stays uninitialized.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Store not started: " + error);
	}
}
