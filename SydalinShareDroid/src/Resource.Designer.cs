#pragma warning disable 1591

namespace Sydalin.Share.Droid
{
	public partial class Resource
	{
		
		public partial class Attribute
		{
			
			// aapt resource value: 0x7F010000
			public const int button_allign = 2130771968;
			
			// aapt resource value: 0x7F010001
			public const int button_icon = 2130771969;
			
			// aapt resource value: 0x7F010002
			public const int button_text = 2130771970;
			
			// aapt resource value: 0x7F010003
			public const int button_textColor = 2130771971;
			
			// aapt resource value: 0x7F010004
			public const int button_textSize = 2130771972;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7F020000
			public const int mtrl_btn_text_color_selector = 2130837504;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7F030000
			public const int arrow_white = 2130903040;
			
			// aapt resource value: 0x7F030001
			public const int baseline_arrow_back_24 = 2130903041;
			
			// aapt resource value: 0x7F030002
			public const int bg_intro3 = 2130903042;
			
			// aapt resource value: 0x7F030003
			public const int ic_arrow_back = 2130903043;
			
			// aapt resource value: 0x7F030004
			public const int ic_photo_checked = 2130903044;
			
			// aapt resource value: 0x7F030005
			public const int ic_photo_unchecked = 2130903045;
			
			// aapt resource value: 0x7F030006
			public const int outline_inbox_24 = 2130903046;
			
			// aapt resource value: 0x7F030007
			public const int outline_outbox_24 = 2130903047;
			
			// aapt resource value: 0x7F030008
			public const int round_corners_8 = 2130903048;
			
			// aapt resource value: 0x7F030009
			public const int round_corners_8_border = 2130903049;
			
			// aapt resource value: 0x7F03000A
			public const int share = 2130903050;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7F040000
			public const int abort = 2130968576;
			
			// aapt resource value: 0x7F040001
			public const int allignedButton_icon = 2130968577;
			
			// aapt resource value: 0x7F040002
			public const int allignedButton_text = 2130968578;
			
			// aapt resource value: 0x7F040003
			public const int appbar = 2130968579;
			
			// aapt resource value: 0x7F040004
			public const int appLayout = 2130968580;
			
			// aapt resource value: 0x7F040005
			public const int connect_buy = 2130968581;
			
			// aapt resource value: 0x7F040006
			public const int connect_gallery = 2130968582;
			
			// aapt resource value: 0x7F040007
			public const int connect_status = 2130968583;
			
			// aapt resource value: 0x7F040008
			public const int content = 2130968584;
			
			// aapt resource value: 0x7F040009
			public const int count = 2130968585;
			
			// aapt resource value: 0x7F04000A
			public const int deleteButton = 2130968586;
			
			// aapt resource value: 0x7F04000B
			public const int frame = 2130968587;
			
			// aapt resource value: 0x7F04000C
			public const int gallery_cancel = 2130968588;
			
			// aapt resource value: 0x7F04000D
			public const int gallery_delet = 2130968589;
			
			// aapt resource value: 0x7F04000E
			public const int gallery_empty = 2130968590;
			
			// aapt resource value: 0x7F04000F
			public const int gallery_photos_recycler = 2130968591;
			
			// aapt resource value: 0x7F040010
			public const int gallery_root = 2130968592;
			
			// aapt resource value: 0x7F040011
			public const int gallery_select = 2130968593;
			
			// aapt resource value: 0x7F040012
			public const int gallery_share = 2130968594;
			
			// aapt resource value: 0x7F040013
			public const int gallery_toolbar = 2130968595;
			
			// aapt resource value: 0x7F040014
			public const int icon = 2130968596;
			
			// aapt resource value: 0x7F040015
			public const int image = 2130968597;
			
			// aapt resource value: 0x7F040016
			public const int main_gallery = 2130968598;
			
			// aapt resource value: 0x7F040017
			public const int main_mirror = 2130968599;
			
			// aapt resource value: 0x7F040018
			public const int main_send = 2130968600;
			
			// aapt resource value: 0x7F040019
			public const int message = 2130968601;
			
			// aapt resource value: 0x7F04001A
			public const int message_image = 2130968602;
			
			// aapt resource value: 0x7F04001B
			public const int message_text = 2130968603;
			
			// aapt resource value: 0x7F04001C
			public const int message_title = 2130968604;
			
			// aapt resource value: 0x7F04001D
			public const int photo_image = 2130968605;
			
			// aapt resource value: 0x7F04001E
			public const int photo_layout = 2130968606;
			
			// aapt resource value: 0x7F04001F
			public const int photo_selection = 2130968607;
			
			// aapt resource value: 0x7F040020
			public const int photos = 2130968608;
			
			// aapt resource value: 0x7F040021
			public const int preview = 2130968609;
			
			// aapt resource value: 0x7F040022
			public const int progress_foreground = 2130968610;
			
			// aapt resource value: 0x7F040023
			public const int progressBar = 2130968611;
			
			// aapt resource value: 0x7F040024
			public const int root = 2130968612;
			
			// aapt resource value: 0x7F040025
			public const int selectedPhotos = 2130968613;
			
			// aapt resource value: 0x7F040026
			public const int sendPhotosButton = 2130968614;
			
			// aapt resource value: 0x7F040027
			public const int sent = 2130968615;
			
			// aapt resource value: 0x7F040028
			public const int share = 2130968616;
			
			// aapt resource value: 0x7F040029
			public const int title_text = 2130968617;
			
			// aapt resource value: 0x7F04002A
			public const int toolbar = 2130968618;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7F050000
			public const int ItemPreviewPhoto = 2131034112;
			
			// aapt resource value: 0x7F050001
			public const int LoaderActivity = 2131034113;
			
			// aapt resource value: 0x7F050002
			public const int MirrorActivity = 2131034114;
			
			// aapt resource value: 0x7F050003
			public const int PreviewActivity = 2131034115;
			
			// aapt resource value: 0x7F050004
			public const int activity_connect = 2131034116;
			
			// aapt resource value: 0x7F050005
			public const int activity_gallery = 2131034117;
			
			// aapt resource value: 0x7F050006
			public const int activity_main = 2131034118;
			
			// aapt resource value: 0x7F050007
			public const int item_receive_gallery = 2131034119;
			
			// aapt resource value: 0x7F050008
			public const int item_receive_title = 2131034120;
			
			// aapt resource value: 0x7F050009
			public const int view_allignedButton_horizontaly = 2131034121;
			
			// aapt resource value: 0x7F05000A
			public const int view_allignedButton_verticalaly = 2131034122;
			
			// aapt resource value: 0x7F05000B
			public const int view_message = 2131034123;
			
			// aapt resource value: 0x7F05000C
			public const int view_progress = 2131034124;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7F060000
			public const int buy = 2131099648;
			
			// aapt resource value: 0x7F060001
			public const int cameraPermission = 2131099649;
			
			// aapt resource value: 0x7F060002
			public const int cancel = 2131099650;
			
			// aapt resource value: 0x7F060003
			public const int connectFailed = 2131099651;
			
			// aapt resource value: 0x7F060004
			public const int connectHint = 2131099652;
			
			// aapt resource value: 0x7F060005
			public const int delete = 2131099653;
			
			// aapt resource value: 0x7F060006
			public const int Download = 2131099654;
			
			// aapt resource value: 0x7F060007
			public const int galleryEmpty = 2131099655;
			
			// aapt resource value: 0x7F060008
			public const int importedImages = 2131099656;
			
			// aapt resource value: 0x7F060009
			public const int loaderDialogMessage = 2131099657;
			
			// aapt resource value: 0x7F06000A
			public const int loaderDialogPositveButton = 2131099658;
			
			// aapt resource value: 0x7F06000B
			public const int loaderReceiveCount = 2131099659;
			
			// aapt resource value: 0x7F06000C
			public const int loaderReceiveProgress = 2131099660;
			
			// aapt resource value: 0x7F06000D
			public const int loaderSendCount = 2131099661;
			
			// aapt resource value: 0x7F06000E
			public const int loaderSendProgress = 2131099662;
			
			// aapt resource value: 0x7F06000F
			public const int mirrorMessageText = 2131099663;
			
			// aapt resource value: 0x7F060010
			public const int mirrorMessageTitle = 2131099664;
			
			// aapt resource value: 0x7F060011
			public const int mirrorTitle = 2131099665;
			
			// aapt resource value: 0x7F060012
			public const int noCamera = 2131099666;
			
			// aapt resource value: 0x7F060013
			public const int receive = 2131099667;
			
			// aapt resource value: 0x7F060014
			public const int select = 2131099668;
			
			// aapt resource value: 0x7F060015
			public const int SelectedPhotos = 2131099669;
			
			// aapt resource value: 0x7F060016
			public const int sendPhotos = 2131099670;
			
			// aapt resource value: 0x7F060017
			public const int Share = 2131099671;
			
			// aapt resource value: 0x7F060018
			public const int SharePage = 2131099672;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7F070000
			public const int MaterialAlertDialog_Material3 = 2131165184;
		}
		
		public partial class Styleable
		{
			
			public static int[] Sydalin_Share_Droid_Views_AllignedButton = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972};
			
			// aapt resource value: 0
			public const int Sydalin_Share_Droid_Views_AllignedButton_button_allign = 0;
			
			// aapt resource value: 1
			public const int Sydalin_Share_Droid_Views_AllignedButton_button_icon = 1;
			
			// aapt resource value: 2
			public const int Sydalin_Share_Droid_Views_AllignedButton_button_text = 2;
			
			// aapt resource value: 3
			public const int Sydalin_Share_Droid_Views_AllignedButton_button_textColor = 3;
			
			// aapt resource value: 4
			public const int Sydalin_Share_Droid_Views_AllignedButton_button_textSize = 4;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
