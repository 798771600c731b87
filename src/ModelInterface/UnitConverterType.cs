/*
 * Numbers unit converter presets implicitly, from MeterKgSec at 0 to Custom at 7.
 */
namespace ModelInterface
{
	public enum UnitConverterType
	{
		MeterKgSec=0,
		MeterTonSec,
		MmKgSec,
		MmTonSec,
		MmKgMsec,
		InchPoundSec,
		FeetPoundSec,
		Custom
	}
}
