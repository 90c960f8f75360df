/*
 * Sets up the process-wide Trace and Debug output when a COM host calls Init. It empties the
 * listeners, then installs either the native-forwarding listener with auto-flush off, or a default
 * listener plus an optional console listener with auto-flush on, and finally writes a startup line
 * naming the current application domain.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;



namespace Lordario.AENet
{
    [Guid("00000099-40AE-4123-9132-A6ED8EB93990"), 
    ProgId("AENet.LordarioClr"),
    ClassInterface(ClassInterfaceType.None), 
    ComVisible(true)]
	public class LordarioClr : ILordarioClr
	{
		public void Init(bool bUseLordarioTrace, bool bInteractive, bool bConsole)
		{
			// Listeners are called under one global lock, so concurrent writers are serialized.
			Trace.UseGlobalLock = true;

			Debug.Listeners.Clear();
            Trace.Listeners.Clear();

			if (bUseLordarioTrace)
			{
				LordarioListener listener = new LordarioListener();
				listener.Name = "LordarioListener";
				Debug.AutoFlush = false;
				Trace.AutoFlush = false;
				Trace.Listeners.Add(listener);
			}
			else
			{
				Debug.AutoFlush = true;
				Trace.AutoFlush = true;
				DefaultTraceListener lDefault = new DefaultTraceListener();
				lDefault.Name = "DefaultTraceListener";
				lDefault.AssertUiEnabled = bInteractive;
				Trace.Listeners.Add(lDefault);

				if (bConsole)
				{
					ConsoleTraceListener lConsole = new ConsoleTraceListener(false);
					lConsole.Name = "ConsoleTraceListner";
					Trace.Listeners.Add(lConsole);
				}
			}

			Trace.WriteLine(string.Format("-- Initializing AENet in {0} --", AppDomain.CurrentDomain.FriendlyName));
		}
	}
}
