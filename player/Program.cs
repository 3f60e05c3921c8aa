using System;

public static class Program
{
	public static void Main()
	{
		Player player = new Player(Console.Out);
		player.Start();
		string line;
		while ((line = Console.ReadLine()) != null && player.Run(line))
		{
		}
		// the end of the input closes the application as "quit" does
		player.Run("quit");
	}
}
