// The example host: plays the engine's part for a script of typed commands.
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
