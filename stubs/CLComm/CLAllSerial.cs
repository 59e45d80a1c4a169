// Stand-in for CLComm, the boards' Camera Link serial port interface, which no machine here has.
// It has two ports whose camera echoes what is written: port 0, a Camera Link serial port read by
// polling GetNumBytesAvail and SerialRead, and port 1, a Blade Format port whose BFSerialRead blocks
// until data comes or BFSerialCancelRead ends it. Failures are ApplicationException.
using System;
using System.Text;
using System.Threading;

namespace CLComm
{
    /// <summary>
    /// Serves two fixed ports under one fixed board name with no hardware behind them: SerialWrite
    /// ignores its timeout and only appends to a shared buffer, and SetBaudRate only records the
    /// rate, which changes no timing, whereas a real Camera Link serial port sends the text out to
    /// the camera at the chosen baud rate.
    /// </summary>
    public class CLAllSerial
    {
        [Flags]
        public enum BaudRates : uint
        {
            CL_BAUDRATE_9600 = 1,
            CL_BAUDRATE_19200 = 2,
            CL_BAUDRATE_38400 = 4,
            CL_BAUDRATE_57600 = 8,
            CL_BAUDRATE_115200 = 16,
            CL_BAUDRATE_230400 = 32,
            CL_BAUDRATE_460800 = 64,
            CL_BAUDRATE_921600 = 128
        }

        const uint BladeFormatFlag = 1;
        static readonly string[] s_PortNames = { "Camera Link serial", "Blade Format serial" };
        static readonly uint[] s_PortFlags = { 0, BladeFormatFlag };
        static readonly BaudRates[] s_PortRates =
        {
            BaudRates.CL_BAUDRATE_9600 | BaudRates.CL_BAUDRATE_19200 | BaudRates.CL_BAUDRATE_38400 | BaudRates.CL_BAUDRATE_57600 | BaudRates.CL_BAUDRATE_115200,
            (BaudRates)0xFF
        };

        readonly StringBuilder m_Received = new StringBuilder();
        int m_Port = -1;
        BaudRates m_Rate;
        bool m_Cancel;

        public static uint GetNumPorts() { return (uint)s_PortNames.Length; }

        public static void GetPortInfo(uint index, ref string fname, ref string lname, ref uint flags)
        {
            CheckIndex(index);
            fname = "Synthetic board 0";
            lname = s_PortNames[index];
            flags = s_PortFlags[index];
        }

        static void CheckIndex(uint index)
        {
            if (index >= s_PortNames.Length)
                throw new ApplicationException("Serial port " + index + " does not exist.");
        }

        int Port
        {
            get
            {
                if (m_Port < 0)
                    throw new ApplicationException("The serial port is not initialized.");
                return m_Port;
            }
        }

        public bool PortIsBF { get { return (s_PortFlags[Port] & BladeFormatFlag) != 0; } }

        public void SerialInit(uint index)
        {
            CheckIndex(index);
            lock (m_Received)
            {
                m_Port = (int)index;
                m_Rate = BaudRates.CL_BAUDRATE_9600;
                m_Received.Clear();
                m_Cancel = false;
            }
        }

        public void SerialClose()
        {
            lock (m_Received)
            {
                m_Port = -1;
                m_Received.Clear();
            }
        }

        public BaudRates GetSupportedBaudRates() { return s_PortRates[Port]; }

        public void SetBaudRate(BaudRates rate)
        {
            if ((rate & (rate - 1)) != 0 || (rate & GetSupportedBaudRates()) == 0)
                throw new ApplicationException("The port does not support the baud rate " + rate + ".");
            m_Rate = rate;
        }

        public BaudRates BFGetBaudRate()
        {
            if (!PortIsBF)
                throw new ApplicationException("The port is not a Blade Format port.");
            return m_Rate;
        }

        /// <summary>The camera on the port echoes each character written.</summary>
        public void SerialWrite(string text, uint timeout)
        {
            lock (m_Received)
            {
                _ = Port;
                m_Received.Append(text);
                Monitor.PulseAll(m_Received);
            }
        }

        public uint GetNumBytesAvail()
        {
            lock (m_Received)
            {
                _ = Port;
                return (uint)m_Received.Length;
            }
        }

        /// <summary>Waits up to timeout ms for data, then takes up to size characters of it.</summary>
        public string SerialRead(uint size, uint timeout)
        {
            lock (m_Received)
            {
                _ = Port;
                if (m_Received.Length == 0)
                    Monitor.Wait(m_Received, (int)timeout);
                return Take((int)size);
            }
        }

        /// <summary>Blocks until data comes, or until BFSerialCancelRead ends the read.</summary>
        public string BFSerialRead(uint size)
        {
            lock (m_Received)
            {
                while (PortIsBF && m_Received.Length == 0 && !m_Cancel)
                    Monitor.Wait(m_Received);
                if (m_Cancel)
                {
                    m_Cancel = false;
                    throw new OperationCanceledException("The read was cancelled.");
                }
                return Take((int)size);
            }
        }

        public void BFSerialCancelRead()
        {
            lock (m_Received)
            {
                m_Cancel = true;
                Monitor.PulseAll(m_Received);
            }
        }

        string Take(int size)
        {
            string text = m_Received.ToString(0, Math.Min(size, m_Received.Length));
            m_Received.Remove(0, text.Length);
            return text;
        }
    }
}
