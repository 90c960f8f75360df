/*
 * Checks the native-trace path of Init. AELIB_TRACE names a temp file, Init(true, …) sends Trace
 * output to a single listener named LordarioListener, and each test flushes and then reads that
 * file back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Lordario.AENet;
using Xunit;

namespace Lordario.AENet.Tests
{
	[Collection("Trace")]
	public class NativeTraceTests
	{
		static readonly string TracePath = Path.GetTempFileName();
		static readonly string NL = Environment.NewLine;
		const string Banner = "-------- .NET Fail ---------";

		static NativeTraceTests()
		{
			// This is set in the static constructor, so the variable exists before any test calls
			// Init.
			Environment.SetEnvironmentVariable("AELIB_TRACE", TracePath);
		}

		static string InitAndRead(Action traceCalls)
		{
			ILordarioClr clr = new LordarioClr();
			clr.Init(true, false, false);
			traceCalls();
			Trace.Flush();
			// The file is shared by all the tests and never cleared, so the assertions use
			// Contains.
			return File.ReadAllText(TracePath);
		}

		[Fact]
		public void InitWithNativeTraceWritesToAelib()
		{
			string text = InitAndRead(() => Trace.WriteLine("to aelib"));

			Assert.Contains("-- Initializing AENet in " + AppDomain.CurrentDomain.FriendlyName + " --" + NL, text);
			Assert.Contains("to aelib" + NL, text);
			Assert.Equal("LordarioListener", Assert.Single(Trace.Listeners.Cast<TraceListener>()).Name);
			Assert.False(Trace.AutoFlush);
		}

		[Fact]
		public void FailureReport()
		{
			string text = InitAndRead(() => Trace.Fail("disk full", "drive C"));

			string report = Banner + NL + "disk full" + NL + "drive C" + NL;
			// A fail report has the banner, message and detail lines, then a blank line, then the
			// stack.
			Assert.Contains(report + NL + "    at ", text);
			Assert.Contains(NL + "    at NativeTraceTests.FailureReport()", text);
			Assert.Contains("fatal: " + report, text);
		}

		[Fact]
		public void FailReportRules()
		{
			string text = InitAndRead(() => Trace.Listeners[0].Fail("out of memory"));

			// With no detail, the empty detail line gives three newlines in a row, and the stack
			// starts at the two-argument Fail.
			Assert.Contains(Banner + NL + "out of memory" + NL + NL + NL +
				"    at LordarioListener.Fail(String message, String detailMessage)", text);
		}
	}
}
