#pragma warning disable 1591
// The app's Android resource ids, as the Android build generates them: the drawables
// (Resources/drawable), the layouts (Resources/layout) and the ids the layouts declare.

namespace BRARETEC.Mobile.POS.Droid
{
	public partial class Resource
	{
		public partial class Drawable
		{
			// aapt resource value: 0x7F020000
			public const int ic_launcher = 2130837504;

			// aapt resource value: 0x7F020001
			public const int WarningAccount = 2130837505;
		}

		public partial class Id
		{
			// aapt resource value: 0x7F070000
			public const int imageAreaIcon = 2131165184;

			// aapt resource value: 0x7F070001
			public const int imageProblem = 2131165185;

			// aapt resource value: 0x7F070002
			public const int itemLayout = 2131165186;

			// aapt resource value: 0x7F070003
			public const int linearLayoutUnpaid = 2131165187;

			// aapt resource value: 0x7F070004
			public const int linearLayoutUnused = 2131165188;

			// aapt resource value: 0x7F070005
			public const int textAlias = 2131165189;

			// aapt resource value: 0x7F070006
			public const int textAmmount = 2131165190;

			// aapt resource value: 0x7F070007
			public const int textAreaName = 2131165191;

			// aapt resource value: 0x7F070008
			public const int textBalance = 2131165192;

			// aapt resource value: 0x7F070009
			public const int textBalanceMessage = 2131165193;

			// aapt resource value: 0x7F07000A
			public const int textCode = 2131165194;

			// aapt resource value: 0x7F07000B
			public const int textExpired = 2131165195;

			// aapt resource value: 0x7F07000C
			public const int textItems = 2131165196;

			// aapt resource value: 0x7F07000D
			public const int textOverdraft = 2131165197;

			// aapt resource value: 0x7F07000E
			public const int textPlace = 2131165198;

			// aapt resource value: 0x7F07000F
			public const int textUnPaid = 2131165199;

			// aapt resource value: 0x7F070010
			public const int textUnPaidMessage = 2131165200;

			// aapt resource value: 0x7F070011
			public const int textUnUsed = 2131165201;

			// aapt resource value: 0x7F070012
			public const int textUnUsedMessage = 2131165202;

			// aapt resource value: 0x7F070013
			public const int textView1 = 2131165203;

			// aapt resource value: 0x7F070014
			public const int textViewAlbumName = 2131165204;

			// aapt resource value: 0x7F070015
			public const int textViewAmmount = 2131165205;

			// aapt resource value: 0x7F070016
			public const int textViewAmmountLabel = 2131165206;

			// aapt resource value: 0x7F070017
			public const int textViewAreaName = 2131165207;

			// aapt resource value: 0x7F070018
			public const int textViewAreaNameLabel = 2131165208;

			// aapt resource value: 0x7F070019
			public const int textViewArtist = 2131165209;

			// aapt resource value: 0x7F07001A
			public const int textViewCode = 2131165210;

			// aapt resource value: 0x7F07001B
			public const int textViewDate = 2131165211;

			// aapt resource value: 0x7F07001C
			public const int textViewDateDay = 2131165212;

			// aapt resource value: 0x7F07001D
			public const int textViewHeaderMoney = 2131165213;

			// aapt resource value: 0x7F07001E
			public const int textViewHeaderSubTotal = 2131165214;

			// aapt resource value: 0x7F07001F
			public const int textViewHeaderTitle = 2131165215;

			// aapt resource value: 0x7F070020
			public const int textViewInfo = 2131165216;

			// aapt resource value: 0x7F070021
			public const int textViewMediaType = 2131165217;

			// aapt resource value: 0x7F070022
			public const int textViewPaid = 2131165218;

			// aapt resource value: 0x7F070023
			public const int textViewPlaceName = 2131165219;

			// aapt resource value: 0x7F070024
			public const int textViewPlaceNameLabel = 2131165220;

			// aapt resource value: 0x7F070025
			public const int textViewTitle = 2131165221;
		}

		public partial class Layout
		{
			// aapt resource value: 0x7F030000
			public const int DetailedPlayReportLayout = 2130903040;

			// aapt resource value: 0x7F030001
			public const int DetailSaleCashierHeaderLayout = 2130903041;

			// aapt resource value: 0x7F030002
			public const int DetailSaleCashierLayout = 2130903042;

			// aapt resource value: 0x7F030003
			public const int PospaidAccountAlertLayout = 2130903043;

			// aapt resource value: 0x7F030004
			public const int PospaidAccountHeaderLayout = 2130903044;

			// aapt resource value: 0x7F030005
			public const int PospaidAccountLayout = 2130903045;

			// aapt resource value: 0x7F030006
			public const int PostpaidAccountAlertHeader = 2130903046;

			// aapt resource value: 0x7F030007
			public const int PrepaidAccountItemLayout = 2130903047;

			// aapt resource value: 0x7F030008
			public const int SalesReportByCashierHeaderLayout = 2130903048;

			// aapt resource value: 0x7F030009
			public const int SalesReportByCashierLayout = 2130903049;

			// aapt resource value: 0x7F03000A
			public const int ShortcutPurchaseLayout = 2130903050;
		}
	}
}
#pragma warning restore 1591
