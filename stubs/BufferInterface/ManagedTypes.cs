// Stand-in for the frame grabber boards, their driver and its managed interface, which no machine
// here has: the small types that the managed interface hands to the BufferAcquisition library.
using System;
using System.Diagnostics;

namespace BufferAcquisition
{
    /// <summary>The interface in circular mode: a ring of buffers behind a done queue.</summary>
    public class ManagedCircular : ManagedBufferInterface
    {
        public ManagedCircular() : base(true) { }
    }

    /// <summary>The interface in sequence mode: a list of buffers filled once per start.</summary>
    public class ManagedSequence : ManagedBufferInterface
    {
        public ManagedSequence() : base(false) { }
    }

    /// <summary>Time stamp of a frame, taken from the clock when the frame completes.</summary>
    public class BFTimeManaged
    {
        public ulong m_HighResCount;
        public uint m_Hour;
        public uint m_Min;
        public uint m_Sec;
        public uint m_uSec;
        public double m_TotalSec;

        internal static BFTimeManaged Now()
        {
            DateTime now = DateTime.Now;
            BFTimeManaged time = new BFTimeManaged();
            time.m_HighResCount = (ulong)Stopwatch.GetTimestamp();
            time.m_Hour = (uint)now.Hour;
            time.m_Min = (uint)now.Minute;
            time.m_Sec = (uint)now.Second;
            time.m_uSec = (uint)(now.Ticks % TimeSpan.TicksPerSecond / 10);
            time.m_TotalSec = now.TimeOfDay.TotalSeconds;
            return time;
        }
    }

    /// <summary>What the interface knows of one buffer, filled in place by its calls.</summary>
    public class ManBufferInfo
    {
        public IntPtr m_BufData;
        public uint m_BufferNumber;
        public uint m_FrameCount;
        public uint m_NumItemsOnQueue;
        public uint m_NumLinesAcquired;
        public BFTimeManaged m_TimeStamp = new BFTimeManaged();
    }

    /// <summary>Properties of the board that the interface has open.</summary>
    public class ManagedBufferInterfaceProperties
    {
        private ManagedBufferInterface m_Owner;

        internal ManagedBufferInterfaceProperties(ManagedBufferInterface owner)
        {
            m_Owner = owner;
        }

        public bool Test(Trait trait) { return Array.IndexOf(m_Owner.OpenBoard.Traits, trait) >= 0; }
        public InterfaceType InterfaceType() { return m_Owner.OpenBoard.Type; }
        public uint VfgNumber() { return m_Owner.OpenBoard.Connector; }
        public string ModelName() { return m_Owner.OpenBoard.Model; }
        public string FamilyName() { return "Synthetic"; }
    }
}
