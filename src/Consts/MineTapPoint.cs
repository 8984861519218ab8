/*
 * Area numbers for taps outside the two mining areas.
 */
namespace Consts
{
	// Tapのエリア番号（0=右、1=左は採掘エリア）
	public enum MineTapPoint
	{
		TAP_AREA_BURST = 2,
		TAP_AREA_DELIVER = 1000,
		TAP_AREA_NOTOUCHPANEL = 99,
	}
}
