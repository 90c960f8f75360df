/*
 * Declares the dual, automation-compatible COM interface that native hosts call, exposing only
 * Init at dispatch id 1.
 */
using System;
using System.Runtime.InteropServices;

namespace Lordario.AENet
{
    [Guid("00000099-ABAF-11D0-BB8B-00A0C90F2744"),
    ComVisible(true), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FCanCreate)]
    public interface ILordarioClr
    {
        [DispId(1)] void Init(bool bUseLordarioTrace, bool bInteractive, bool bConsole);
    }
}
