using System;

/// <summary>The start; filled in with the player loop and typed commands once the engine stand-in runs.</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
