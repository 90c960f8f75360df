/*
 * Checks what Init does to the process-wide Trace settings when native tracing is off. The third
 * flag sends output to the console, and the other flags set the listener list and the assert UI.
 * Both tests change the same global Trace state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Lordario.AENet;
using Xunit;

namespace Lordario.AENet.Tests
{
	/// <summary>
	/// Tests in one xUnit collection never run in parallel, which matters because each Init
	/// replaces the global listeners.
	/// </summary>
	[Collection("Trace")]
	public class InitTests
	{
		[Fact]
		public void InitWithoutNativeTraceWritesToConsole()
		{
			TextWriter saved = Console.Out;
			StringWriter console = new StringWriter();
			// Console.Out is swapped before Init, so the banner that Init writes lands in the
			// StringWriter too.
			Console.SetOut(console);
			ILordarioClr clr = new LordarioClr();
			clr.Init(false, false, true);
			Trace.WriteLine("to the console");
			Console.SetOut(saved);

			Assert.Equal("-- Initializing AENet in " + AppDomain.CurrentDomain.FriendlyName + " --" + Environment.NewLine +
				"to the console" + Environment.NewLine, console.ToString());
		}

		[Fact]
		public void InitWithoutNativeTraceSetsListeners()
		{
			ILordarioClr clr = new LordarioClr();
			clr.Init(false, true, true);
			Assert.True(Trace.AutoFlush);
			Assert.Equal(2, Trace.Listeners.Count);
			Assert.True(((DefaultTraceListener)Trace.Listeners[0]).AssertUiEnabled);
			Assert.IsType<ConsoleTraceListener>(Trace.Listeners[1]);

			// A second Init replaces the listeners rather than adding to them.
			clr.Init(false, false, false);
			TraceListener only = Assert.Single(Trace.Listeners.Cast<TraceListener>());
			Assert.False(((DefaultTraceListener)only).AssertUiEnabled);
		}
	}
}
