/*
 * Supplies the JNI handle constructor that Xamarin.Android uses to wrap an existing Java instance.
 */
using Android.Content;
using Android.Runtime;
using System;

namespace Sydalin.Share.Droid.Views
{
    public partial class AllignedButton
    {
        public AllignedButton(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
