/*
 * Nested Style class whose static constructor updates Android resource ID values on first use;
 * missing-XML-comment warnings are suppressed.
 */
#pragma warning disable 1591

namespace Sydalin.Share.Droid
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		public partial class Style
		{
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so the class cannot be instantiated.
			/// </summary>
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
