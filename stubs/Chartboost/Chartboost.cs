// Stand-in for the Chartboost plug-in (ChartboostSDK and its ChartboostImpl helper): no ad is ever shown.
namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Startup = new CBLocation("Startup");
		public static readonly CBLocation GameOver = new CBLocation("Game Over");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}

public class ChartboostImpl
{
	private static ChartboostImpl instance;

	public static ChartboostImpl Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ChartboostImpl();
			}
			return instance;
		}
	}

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}
}
