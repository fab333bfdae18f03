/*
 * Report kinds, numbered from 1 so that no member equals 0.
 */
namespace BRARETEC.Mobile.POS.ViewModels
{
	public enum Reports
	{
		ConsolidatedSalesByCashier = 1,
		DetailedSalesByCashier,

		SalesByCurrentCashier
	}
}
