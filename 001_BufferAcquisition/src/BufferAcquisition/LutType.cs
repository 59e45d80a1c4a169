/*
 * LUT selection codes from 4145 to 4147; an unset value, 0, matches none.
 */
namespace BufferAcquisition
{
	public enum LutType
	{
        LUT8And12              =  4145,

        LUT16                  =  4146,
        // Digitizer LUTs.
        LUTNone                =  4147
	}
}
