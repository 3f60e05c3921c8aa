// Stand-in for the Soomla Store plug-in (Soomla.Store): the store's items and ways of paying for them.
// No purchase ever completes and no price comes from a market, so MarketPriceAndCurrency stays empty.
namespace Soomla.Store
{
	public class VirtualItem
	{
		public VirtualItem(string name, string description, string itemId)
		{
		}
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; private set; }

		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class EquippableVG : LifetimeVG
	{
		public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class UpgradeVG : VirtualGood
	{
		public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}

	public class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem { get; private set; }

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	public class MarketItem
	{
		public string ProductId { get; private set; }

		// Filled in by the market in the real plug-in; no market answers here.
		public string MarketPriceAndCurrency { get { return string.Empty; } }

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
		}
	}
}
