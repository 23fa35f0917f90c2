// The start: plays the host program's part. It registers a builder for each scene, opens the first
// scene, runs the frames and reads commands, one a line, from standard input until quit.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Host host = new Host(Array.IndexOf(args, "--designer") >= 0, Array.IndexOf(args, "--log") >= 0 ? Console.Error.WriteLine : (Action<string>)null);
		host.Boot();
		string line;
		while (!host.Finished && (line = Console.ReadLine()) != null)
		{
			string output = host.Execute(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		return 0;
	}
}
