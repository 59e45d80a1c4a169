/*
 * Overwrite behaviour codes; an unset value is 0, which is Stop.
 */
namespace BufferAcquisition
{
	public enum OverwriteMethod
	{
        Stop   = 0,
        Ignore = 3
	}
}
