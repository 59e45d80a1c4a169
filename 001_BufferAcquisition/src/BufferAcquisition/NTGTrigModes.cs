/*
 * Signal masks and trigger modes; each NTGOutputSignal is one bit, so signals combine by OR, as
 * OutputCC1|OutputGP0 giving 17.
 */
using System;

namespace BufferAcquisition
{
    [Flags]
    public enum NTGOutputSignal : uint
    {
        OutputCC1 = 1,
        OutputCC2 = 2,
        OutputCC3 = 4,
        OutputCC4 = 8,
        OutputGP0 = 16,
        OutputGP1 = 32,
        OutputGP2 = 64,
        OutputGP3 = 128,
        OutputGP4 = 256,
        OutputGP5 = 512,
        OutputGP6 = 1024,
        /// <summary>
        /// The three input signals take the bits just above the outputs, 2048 to 8192.
        /// </summary>
        InputTrig = 2048,
        InputEncA = 4096,
        InputEncB = 8192
    }
    public enum NTGTrigModes
    {
        FreeRun         = 0,
        OneShotTrigger  = 1,
        OneShotEncoder  = 2
    }
}
