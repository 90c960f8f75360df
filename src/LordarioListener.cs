/*
 * Routes trace text into a native library through three imports: Write and WriteLine pass text to
 * the trace export, and Flush calls the flush export. Fail writes a banner, walks the current call
 * stack frame by frame through Write, flushes, shows the banner as a fatal message and breaks into
 * the debugger.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace Lordario.AENet
{

	/// <summary>
	/// A Trace listener that forwards Debug and Trace output to AeNetTrace0.
	/// Failures are forwarded to AeNetShowFatalMessage().
	/// </summary>
	public class LordarioListener : TraceListener
	{
		public override void Write(string message)
		{
			AeNetTrace0(message);
		}

		public override void WriteLine(string message)
		{
			AeNetTrace0(message + Environment.NewLine);
		}

		public override void Flush()
		{
			AeNetFlushTrace();
		}

		[DllImport("aelib.dll", EntryPoint="#2", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
		private static extern void AeNetFlushTrace();

		[DllImport("aelib.dll", EntryPoint="#3", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
		private static extern void AeNetShowFatalMessage(string message);

		[DllImport("aelib.dll", EntryPoint="#4", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
		private static extern void AeNetTrace0(string message);

		public override void Fail(string message)
		{
			// A null detail message concatenates as an empty string, so the banner keeps a blank
			// third line.
			Fail(message, null);
		}

		public override void Fail(string message, string detailMessage)
		{
			StackTrace stackTrace = new StackTrace(true);

			string sMsg = "-------- .NET Fail ---------" + Environment.NewLine +
				message + Environment.NewLine +
				detailMessage + Environment.NewLine;

			Write(sMsg);

			// A failure while formatting frames stops the stack dump, but the flush, fatal message
			// and break still run.
			try
			{
				EmitStackTrace(stackTrace, 0, stackTrace.FrameCount - 1);
			}
			catch
			{ // Ignore errors generating stack trace
			}

			// AutoFlush is off whenever this listener is installed, so output is flushed
			// explicitly before the fatal message.
			Flush();
			AeNetShowFatalMessage(sMsg);
			Debugger.Break();
		}

		/// <summary>
		/// Each frame becomes one line such as "    at Parser.Read(String path, Int32 count)
		/// Parser.cs(42)", preceded by a newline.
		/// </summary>
		private void EmitStackTrace(StackTrace trace, int startFrameIndex, int endFrameIndex)
		{
			for (int i = startFrameIndex; i <= endFrameIndex; i++)
			{
				StringBuilder sb = new StringBuilder(512);

				StackFrame frame = trace.GetFrame(i);
				MethodBase method = frame.GetMethod();
				sb.Append(Environment.NewLine);
				sb.Append("    at ");
				// Global module-level methods have no reflected type.
				if (method.ReflectedType != null)
					sb.Append(method.ReflectedType.Name);
				else
					sb.Append("<Module>");
				sb.Append(".");
				sb.Append(method.Name);
				sb.Append("(");
				ParameterInfo[] parameters = method.GetParameters();
				for (int j = 0; j < parameters.Length; j++)
				{
					ParameterInfo param = parameters[j];
					if (j > 0)
						sb.Append(", ");
					sb.Append(param.ParameterType.Name);
					sb.Append(" ");
					sb.Append(param.Name);
				}
				sb.Append(")  ");
				sb.Append(frame.GetFileName());
				int lineNum = frame.GetFileLineNumber();
				// The line number is zero when debug symbols are absent, so the parenthesised
				// number is left out then.
				if (lineNum > 0)
				{
					sb.Append("(");
					sb.Append(lineNum.ToString(CultureInfo.InvariantCulture));
					sb.Append(")");
				}

				Write(sb.ToString());
			}

			Write(Environment.NewLine);
		}
	}
}
