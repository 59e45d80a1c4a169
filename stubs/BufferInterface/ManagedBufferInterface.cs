// Stand-in for the frame grabber boards, their driver and its managed interface, which no machine
// here has. It simulates two boards: opening, camera files (cls211-256x256-E1.r64 beside this file),
// frame size, ROI and camera modes, properties, CoaXPress registers, the register file,
// general-purpose I/O and exposure control. Acquisition and image files are in the other parts.
using System;
using System.Collections.Generic;
using System.IO;

namespace BufferAcquisition
{
    public partial class ManagedBufferInterface
    {
        /// <summary>One simulated board; its registers and lines outlive any one open.</summary>
        internal class SimBoard
        {
            public uint Switch, Connector;
            public string Model;
            public InterfaceType Type;
            public Trait[] Traits;
            public byte[][] CxpSpace;
            public uint[] Regs = new uint[s_RegNames.Length];
            public uint[] GPOut = new uint[GPLines];
            public double ExposurePeriod = 1.0, LineFramePeriod = 10.0;
            public uint NtgMode, NtgSignal;
            public bool NtgPolarity = true;

            public SimBoard(uint sw, uint connector, string model, InterfaceType type, params Trait[] traits)
            {
                Switch = sw; Connector = connector; Model = model; Type = type; Traits = traits;
                if (type == InterfaceType.CXP)
                {
                    CxpSpace = new byte[CxpLinks][];
                    for (int i = 0; i < CxpLinks; i++)
                        CxpSpace[i] = new byte[CxpSpaceSize];
                }
            }
        }

        public const string DefaultCameraFile = "cls211-256x256-E1.r64";
        const int CxpLinks = 4;
        const uint CxpSpaceSize = 0x10000;
        const uint GPLines = 4;
        static readonly string[] s_RegNames = { "SCRATCH0", "SCRATCH1", "WINDOW_X", "WINDOW_Y", "LED" };
        static readonly int[] s_RegBits = { 32, 32, 16, 16, 1 };
        static readonly SimBoard[] s_Boards =
        {
            new SimBoard(0, 0, "Synthetic CXP", InterfaceType.CXP, Trait.Synthetic, Trait.CXP, Trait.NTG),
            new SimBoard(0, 1, "Synthetic CL", InterfaceType.CL, Trait.Synthetic, Trait.CL, Trait.NTG)
        };

        SimBoard m_Board;
        uint m_BoardNum;
        Dictionary<string, uint> m_Cam;
        List<string[]> m_Modes = new List<string[]>();
        string m_Mode = "";
        uint m_XSize, m_YSize, m_XOffset;

        protected ManagedBufferInterface(bool circular)
        {
            m_Circular = circular;
        }

        public static uint BoardCount() { return (uint)s_Boards.Length; }

        internal SimBoard OpenBoard
        {
            get
            {
                if (m_Board == null)
                    throw new InvalidOperationException("Board is not open.");
                return m_Board;
            }
        }

        public void Open(uint boardNumber) { Open(boardNumber, DefaultCameraFile, 0); }
        public void Open(uint boardNumber, uint options) { Open(boardNumber, (options & (uint)OpenOptions.NoCameraOpen) != 0 ? null : DefaultCameraFile, options); }
        public void Open(uint boardNumber, string camFileName) { Open(boardNumber, camFileName, 0); }

        public void Open(uint boardNumber, string camFileName, uint options)
        {
            if (boardNumber >= s_Boards.Length)
                throw new ArgumentException("Board number " + boardNumber + " could not be found in the system.");
            m_Board = s_Boards[boardNumber];
            m_BoardNum = boardNumber;
            m_Cam = null;
            try
            {
                if (camFileName != null)
                    LoadCameraFile(camFileName);
            }
            catch
            {
                m_Board = null;
                throw;
            }
        }

        public void OpenSWConnector(uint Switch, uint Connector) { OpenSWConnector(Switch, Connector, 0); }

        public void OpenSWConnector(uint Switch, uint Connector, uint options)
        {
            for (uint i = 0; i < s_Boards.Length; i++)
                if (s_Boards[i].Switch == Switch && s_Boards[i].Connector == Connector)
                {
                    Open(i, options);
                    return;
                }
            throw new ArgumentException("No board is connected at switch " + Switch + ", connector " + Connector + ".");
        }

        public void Close()
        {
            if (m_Bufs != null)
                Cleanup();
            m_Board = null;
            m_Cam = null;
        }

        public IntPtr GetBoardHandle() { _ = OpenBoard; return new IntPtr(0x100 + m_BoardNum); }
        public uint GetBoardNumber() { _ = OpenBoard; return m_BoardNum; }

        public void GetBoardSWConnector(out uint Switch, out uint Connector)
        {
            Switch = OpenBoard.Switch;
            Connector = OpenBoard.Connector;
        }

        public ManagedBufferInterfaceProperties GetProperties() { return new ManagedBufferInterfaceProperties(this); }
        public uint GetMajorVersion() { return 1; }
        public uint GetMinorVersion() { return 0; }

        #region Camera files
        /// <summary>
        /// A camera file is plain text: "Key=Value" lines, "#" comments, and "Mode=name,description,x,y"
        /// lines for the camera modes. A relative name is looked for in the current folder, then beside
        /// this assembly.
        /// </summary>
        public void LoadCameraFile(string CameraFileName)
        {
            string path = CameraFileName ?? "";
            if (!File.Exists(path))
                path = Path.Combine(Path.GetDirectoryName(typeof(ManagedBufferInterface).Assembly.Location), path);
            if (CameraFileName == "" || !File.Exists(path))
                throw new ApplicationException("Camera file " + CameraFileName + " could not be found.");

            Dictionary<string, uint> cam = new Dictionary<string, uint>();
            List<string[]> modes = new List<string[]>();
            try
            {
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    int eq = line.IndexOf('=');
                    string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                    if (key == "Mode")
                    {
                        string[] mode = value.Split(',');
                        uint.Parse(mode[2]); uint.Parse(mode[3]);
                        modes.Add(mode);
                    }
                    else
                        cam[key] = uint.Parse(value);
                }
                foreach (string key in new string[] { "XSize", "YSize", "Format", "BitsPerPix", "BytesPerPix", "LUT", "AqTimeout" })
                    if (!cam.ContainsKey(key))
                        throw new FormatException(key + " is missing.");
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Camera file " + CameraFileName + " is corrupt: " + ex.Message);
            }
            m_Cam = cam;
            m_Modes = modes;
            m_Mode = modes.Count > 0 ? modes[0][0] : "";
            m_XSize = cam["XSize"];
            m_YSize = cam["YSize"];
            m_XOffset = 0;
        }

        public void UnloadCameraFile()
        {
            m_Cam = null;
            m_Modes = new List<string[]>();
            m_Mode = "";
        }

        Dictionary<string, uint> Camera
        {
            get
            {
                if (m_Cam == null)
                    throw new ApplicationException("No camera file is loaded.");
                return m_Cam;
            }
        }

        uint CamValue(string key, string fallback) { return Camera.ContainsKey(key) ? m_Cam[key] : m_Cam[fallback]; }

        public uint GetBoardInfo(uint brdInqVariable)
        {
            _ = OpenBoard;
            switch ((InquireParams)brdInqVariable)
            {
                case InquireParams.LUT: return Camera["LUT"];
                case InquireParams.XSize: _ = Camera; return m_XSize;
                case InquireParams.YSize: _ = Camera; return m_YSize;
                case InquireParams.Format: return Camera["Format"];
                case InquireParams.BitsPerPix: return Camera["BitsPerPix"];
                case InquireParams.BytesPerPix: return Camera["BytesPerPix"];
                case InquireParams.AqTimeout: return Camera["AqTimeout"];
                case InquireParams.FrameSize: return m_XSize * m_YSize * Camera["BytesPerPix"];
                case InquireParams.DisplayFrameSize: return m_XSize * m_YSize * CamValue("BytesPerPixDisplay", "BytesPerPix");
                case InquireParams.FrameWidth: return m_XSize * Camera["BytesPerPix"];
                case InquireParams.DisplayFrameWidth: return m_XSize * CamValue("BytesPerPixDisplay", "BytesPerPix");
                case InquireParams.BitsPerPixDisplay: return CamValue("BitsPerPixDisplay", "BitsPerPix");
                case InquireParams.BytesPerPixDisplay: return CamValue("BytesPerPixDisplay", "BytesPerPix");
                case InquireParams.BitsPerSequence: return CamValue("BitsPerSequence", "BitsPerPix");
                case InquireParams.BitsPerSequenceDisplay: return CamValue("BitsPerSequenceDisplay", "BitsPerPix");
            }
            throw new ApplicationException("Inquiry " + brdInqVariable + " is not supported by this board.");
        }

        public uint EnumerateCameraModes(out string[] modes, out string[] descriptions)
        {
            _ = Camera;
            modes = m_Modes.ConvertAll(m => m[0]).ToArray();
            descriptions = m_Modes.ConvertAll(m => m[1]).ToArray();
            return (uint)modes.Length;
        }

        public string GetCameraMode() { _ = Camera; return m_Mode; }

        /// <summary>A mode sets the frame size that the next Setup acquires.</summary>
        public void SetCameraMode(string mode)
        {
            _ = Camera;
            string[] found = m_Modes.Find(m => m[0] == mode);
            if (found == null)
                throw new ApplicationException("The camera has no mode named " + mode + ".");
            m_Mode = mode;
            m_XSize = uint.Parse(found[2]);
            m_YSize = uint.Parse(found[3]);
            m_XOffset = 0;
        }

        public void SetAcqFrameSize(uint xSize, uint ySize)
        {
            _ = Camera;
            if (xSize == 0 || ySize == 0)
                throw new ApplicationException("The frame size must be at least one pixel in each direction.");
            m_XSize = xSize;
            m_YSize = ySize;
            m_XOffset = 0;
        }

        /// <summary>The ROI must lie inside the camera's frame; the ramp keeps its sensor columns.</summary>
        public void SetAcqROI(uint XOffset, uint YOffset, uint xSize, uint ySize)
        {
            if (xSize == 0 || ySize == 0 || (ulong)XOffset + xSize > Camera["XSize"] || (ulong)YOffset + ySize > Camera["YSize"])
                throw new ApplicationException("The ROI does not fit in the camera's frame.");
            m_XSize = xSize;
            m_YSize = ySize;
            m_XOffset = XOffset;
        }
        #endregion

        #region Registers and lines
        byte[] CxpRange(uint link, uint address, uint bytes)
        {
            if (OpenBoard.CxpSpace == null)
                throw new ApplicationException("The open board is not a CoaXPress board.");
            if (link >= CxpLinks || (ulong)address + bytes > CxpSpaceSize)
                throw new ApplicationException("Link " + link + ", address 0x" + address.ToString("X") + " is outside the camera's register space.");
            return m_Board.CxpSpace[link];
        }

        public uint CXPReadReg(uint address) { return CXPReadReg(0, address); }

        public uint CXPReadReg(uint link, uint address)
        {
            byte[] data = CXPReadData(link, address, 4);
            return (uint)(data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]);
        }

        public void CXPWriteReg(uint address, uint value) { CXPWriteReg(0, address, value); }

        public void CXPWriteReg(uint link, uint address, uint value)
        {
            CXPWriteData(link, address, new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        public byte[] CXPReadData(uint address, uint bytes) { return CXPReadData(0, address, bytes); }

        public byte[] CXPReadData(uint link, uint address, uint bytes)
        {
            byte[] space = CxpRange(link, address, bytes);
            byte[] data = new byte[bytes];
            lock (space)
                Array.Copy(space, address, data, 0, bytes);
            return data;
        }

        public void CXPWriteData(uint address, byte[] data) { CXPWriteData(0, address, data); }

        public void CXPWriteData(uint link, uint address, byte[] data)
        {
            byte[] space = CxpRange(link, address, (uint)data.Length);
            lock (space)
                Array.Copy(data, 0, space, address, data.Length);
        }

        uint RegIndex(uint RegId)
        {
            _ = OpenBoard;
            if (RegId >= s_RegNames.Length)
                throw new ApplicationException("Register id " + RegId + " does not exist.");
            return RegId;
        }

        public string BFRegNameManaged(uint RegId) { return s_RegNames[RegIndex(RegId)]; }

        public uint BFRegIdManaged(string RegName)
        {
            int id = Array.IndexOf(s_RegNames, RegName);
            if (id < 0)
                throw new ApplicationException("Register " + RegName + " does not exist.");
            return RegIndex((uint)id);
        }

        public uint BFRegPeekManaged(uint RegId) { return m_Board.Regs[RegIndex(RegId)]; }

        public void BFRegPokeManaged(uint RegId, uint Value)
        {
            uint id = RegIndex(RegId);
            if (s_RegBits[id] < 32 && Value >> s_RegBits[id] != 0)
                throw new ApplicationException("Value 0x" + Value.ToString("X") + " does not fit in register " + s_RegNames[id] + ".");
            m_Board.Regs[id] = Value;
        }

        /// <summary>Each general-purpose output is wired back to the input of the same number.</summary>
        public void SetGPOut(uint GPOut, uint Val)
        {
            if (GPOut >= GPLines || Val > 1)
                throw new ApplicationException("General-purpose output " + GPOut + " cannot be set to " + Val + ".");
            OpenBoard.GPOut[GPOut] = Val;
        }

        public uint GetGPIn(uint GPIn)
        {
            if (GPIn >= GPLines)
                throw new ApplicationException("General-purpose input " + GPIn + " does not exist.");
            return OpenBoard.GPOut[GPIn];
        }

        public void SetExposureControl(double ExposurePeriod, double LineFramePeriod, uint TriggerMode, bool Polarity, uint OutputSignal)
        {
            if (!(ExposurePeriod > 0) || !(LineFramePeriod >= ExposurePeriod) || TriggerMode > (uint)NTGTrigModes.OneShotEncoder || OutputSignal >= (uint)NTGOutputSignal.InputEncB << 1)
                throw new ApplicationException("The exposure control settings are out of range.");
            SimBoard board = OpenBoard;
            board.ExposurePeriod = ExposurePeriod;
            board.LineFramePeriod = LineFramePeriod;
            board.NtgMode = TriggerMode;
            board.NtgPolarity = Polarity;
            board.NtgSignal = OutputSignal;
        }

        public void GetExposureControl(out double ExposurePeriod, out double LineFramePeriod, out uint TriggerMode, out bool Polarity, out uint OutputSignal)
        {
            SimBoard board = OpenBoard;
            ExposurePeriod = board.ExposurePeriod;
            LineFramePeriod = board.LineFramePeriod;
            TriggerMode = board.NtgMode;
            Polarity = board.NtgPolarity;
            OutputSignal = board.NtgSignal;
        }
        #endregion
    }
}
