/*
 * Numeric codes for board models, board traits, inquiry parameters and camera interface types,
 * kept as plain enums so they can be passed as raw numbers. Several members share a value, so such
 * pairs cannot be told apart once stored.
 */
namespace BufferAcquisition
{
	/// <summary>
	/// Backed by uint so that Unknown can hold 0xFFFFFFFF, the largest uint value; known models run
	/// contiguously from 4097 to 4143.
	/// </summary>
	public enum BoardModel:uint
	{
        Unknown = 0xFFFFFFFF,
        RR11    = 4097,
        RR12    = 4098,
        RR13    = 4099,
        RR14    = 4100,
        RR23    = 4101,
        RR24    = 4102,
        RR44    = 4103,
        RV010   = 4104,
        RV110   = 4105,
        RV220   = 4106,
        RV330   = 4107,
        RV440   = 4108,
        R64Dif  = 4109,
        R64ClF  = 4110,
        R64ClD  = 4111,
        R64DifB = 4112,
        R64ClFB = 4113,
        R64ClDB = 4114,
        R64DifH = 4115,
        R64ClFH = 4116,
        R64ClDH = 4117,
        R64DifHB= 4118,
        R64ClFHB= 4119,
        R64ClDHB= 4120,
        Kbn2D   = 4121,
        /// <summary>
        /// Kbn2B has the same value as Kbn2D, so a comparison against either name matches both, and
        /// converting 4121 back to text may give either name.
        /// </summary>
        Kbn2B   = 4121,
        Kbn2F   = 4122,
        Kbn4D   = 4123,
        /// <summary>
        /// Kbn4B shares 4123 with Kbn4D in the same way.
        /// </summary>
        Kbn4B   = 4123,
        Kbn4F   = 4124,
        NeonB   = 4125,
        NeonD   = 4126,
        NeonQ   = 4127,
        NeonDif = 4128,
        Alta1   = 4129,
        Alta2   = 4130,
        Alta4   = 4131,
        AltaCO1 = 4132,
        AltaCO2 = 4133,
        AltaCO4 = 4134,
        KbnCXP1 = 4135,
        KbnCXP2 = 4136,
        KbnCXP4 = 4137,
        CtnCXP4 = 4138,
        CtnCXP2 = 4139,
        Axn1xE  = 4140,
        Axn2xE  = 4141,
        Axn2xB  = 4142,
        Axn4xB  = 4143
    }
    /// <summary>
    /// Methods for defining what type of <see cref="BoardModel"/> is instantiated
    /// </summary>
    public enum Trait
    {
        /// <summary>
        /// Trait values are sequential from 0, not bits, so they cannot be combined with OR: Rv|R64
        /// gives 3, which reads as R64Board.
        /// </summary>
        R2			= 0,
		Rv			= 1,
		R64			= 2,
		R64Board	= 3,
		CL			= 4,
		R3			= 5,
		PMC			= 6,
		PLDA		= 7,
		StreamSyncDMA= 8,
        Kbn         = 9,
        Kbn4        = 10,
        Kbn2        = 11,
		KbnBase		= 12,
		KbnFull		= 13,
		Neon		= 14,
        NeonBase    = 15,
        NeonD       = 16,
        NeonQ       = 17,
        NeonDif     = 18,
		Alta		= 19,
		AltaAN		= 20,
		AltaCO		= 21,
		AltaYPC		= 22,
        Alta1       = 23,
        Alta2       = 24,
        Alta4       = 25,
        Master      = 26,
        Slave       = 27,
        EncDiv      = 28,
        NTG         = 29,
        KbnCXP      = 30,
        KbnCXP1     = 31,
        KbnCXP2     = 32,
        KbnCXP4     = 33,
        Gn2         = 34,
        Ctn         = 35,
        CXP         = 36,
        CtnCXP2     = 37,
        CtnCXP4     = 38,
        Axn         = 39,
        Axn1xE      = 40,
        Axn2xE      = 41,
        Axn2xB      = 42,
        Axn4xB      = 43,
        Aon         = 44,
        AonCXP1     = 45,
        Synthetic   = 46
    }
    /// <summary>
    /// Enums for UseInquire method.
    /// </summary>
    public enum InquireParams
    {
        /// <summary>
        /// Model, IDReg and LUT are small codes in no numeric order; the remaining parameters run
        /// consecutively from 65537 to 65550.
        /// </summary>
        Model = 1,
        IDReg = 4,
        LUT = 3,
        XSize = 65537,
        YSize = 65538,
        Format = 65539,
        BitsPerPix = 65540,
        BytesPerPix = 65541,
        AqTimeout = 65542,
        FrameSize = 65543,
        DisplayFrameSize = 65544,
        FrameWidth = 65545,
        DisplayFrameWidth = 65546,
        BitsPerPixDisplay = 65547,
        BytesPerPixDisplay = 65548,
        BitsPerSequence = 65549,
        BitsPerSequenceDisplay = 65550
    }

	public enum InterfaceType
	{
		/// <summary>
		/// Dif, CL and CXP are aliases of Differential, CameraLink and CoaXPress with identical
		/// values, so either spelling compares equal.
		/// </summary>
		Analog		= 1,
		Differential= 2,
		Dif			= 2,
		CameraLink	= 3,
		CL			= 3,
		CoaXPress   = 4,
		CXP			= 4
	}
}
