/*
 * Example host: does here, where there is no COM, what the native host does. It creates
 * LordarioClr, calls Init through ILordarioClr, traces each line of standard input, then reports
 * a failure when a message is given.
 */
using System;
using System.Diagnostics;
using Lordario.AENet;

class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 3)
		{
			Console.Error.WriteLine("Usage: Example.exe <bUseLordarioTrace> <bInteractive> <bConsole> [failMessage [detailMessage]]");
			return 2;
		}

		ILordarioClr clr = new LordarioClr();
		clr.Init(bool.Parse(args[0]), bool.Parse(args[1]), bool.Parse(args[2]));

		string line;
		while ((line = Console.ReadLine()) != null)
			Trace.WriteLine(line);

		if (args.Length == 4)
			Trace.Fail(args[3]);
		else if (args.Length > 4)
			Trace.Fail(args[3], args[4]);
		Trace.Flush();
		return 0;
	}
}
