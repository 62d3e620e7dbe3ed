// Stand-in for Unity IAP (UnityEngine.Purchasing): the store never initializes and never reports a purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	/// <summary>A product's store details.</summary>
	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }

		public ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}
	}

	/// <summary>A store product.</summary>
	public class Product
	{
		public string id { get; private set; }
		public ProductMetadata metadata { get; private set; }

		public Product(string id, ProductMetadata metadata)
		{
			this.id = id;
			this.metadata = metadata;
		}
	}

	/// <summary>The store's products.</summary>
	public class ProductCollection
	{
		readonly List<Product> products;

		public ProductCollection(params Product[] products)
		{
			this.products = new List<Product>(products);
		}

		/// <summary>The product with that id, or null.</summary>
		public Product WithID(string id)
		{
			return products.Find(p => p.id == id);
		}
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	/// <summary>The products the game asks the store for.</summary>
	public class ConfigurationBuilder
	{
		internal readonly List<string> products = new List<string>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(id + " " + type);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Prints the request; billing is unavailable here, so the listener hears that it failed.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Console.Out.WriteLine("UnityPurchasing.Initialize(" + string.Join(", ", builder.products) + ")");
			listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
		}
	}
}
