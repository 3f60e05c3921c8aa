using Soomla.Store;

namespace AssemblyCSharp
{
	public class MyStoreAssets : IStoreAssets
	{
		public const string CONTINUE_PRODUCT_ID = "cz.zalsalio.fns.continue";

		public static VirtualGood CONTINUE = new LifetimeVG("Continue", "Continue from the last escape reached", "continue", new PurchaseWithMarket(CONTINUE_PRODUCT_ID, 0.99));

		public VirtualGood[] GetGoods()
		{
			return new VirtualGood[] { CONTINUE };
		}
	}
}
