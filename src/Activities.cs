using Android.App;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Graphics;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Provider;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Support.V7.Widget;

namespace Vault___Secure_File_Storage
{
}
