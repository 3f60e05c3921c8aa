// Stand-in for the Soomla Store plug-in (Soomla.Store): the store keeps the goods it is given
// and raises its events only when something calls them; nothing here reaches a market.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualGood[] GetGoods();
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets assets)
		{
			StoreInfo.SetGoods(assets.GetGoods());
			if (StoreEvents.OnSoomlaStoreInitialized != null)
			{
				StoreEvents.OnSoomlaStoreInitialized();
			}
		}
	}

	public static class StoreInfo
	{
		private static readonly List<VirtualGood> goods = new List<VirtualGood>();

		internal static void SetGoods(VirtualGood[] newGoods)
		{
			goods.Clear();
			goods.AddRange(newGoods);
		}

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			foreach (VirtualGood good in goods)
			{
				PurchaseWithMarket purchase = good.PurchaseType as PurchaseWithMarket;
				if (purchase != null && purchase.MarketItem.ProductId == productId)
				{
					return good;
				}
			}
			return null;
		}
	}

	// Plain static delegate fields: a test (or a future market) raises them by calling them.
	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<EquippableVG> OnGoodEquipped;
		public static Action<EquippableVG> OnGoodUnEquipped;
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static Action OnBillingSupported;
		public static Action OnBillingNotSupported;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<string> OnUnexpectedErrorInStore;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action OnSoomlaStoreInitialized;

		// The real plug-in hooks itself to the native store here; there is none, and the handlers are left alone.
		public static void Initialize()
		{
		}
	}
}
