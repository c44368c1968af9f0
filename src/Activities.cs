/*
 * Runs the launcher screen. It first asks for a numeric passcode in a dialog that can't be
 * dismissed, then lists the files stored directly in the vault folder, each labelled by
 * FileBrowser.CheckFileType. Tapping a photo or audio entry decrypts a copy into the cache and
 * opens the matching player. Any other tap, or a long press, opens FileProperties with the file's
 * details. The passcode lives only in `code` and travels as the "Code" extra to FileBrowser and
 * FileProperties, so files are listed only after OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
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
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Vault___Secure_File_Storage
{
    [Activity(Label = "Vault", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity
    {
        ListView listView;
        FBAdapter adapter;
        //Passcode entered at start; null until then
        string code;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Main);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            listView = FindViewById<ListView>(Resource.Id.listView1);
            // GetItem returns the row's Title, which is the file name inside SVariables.FILE_PATH,
            // and FBAdapter.GetType(int) returns the stored type label, not a runtime type.
            listView.ItemClick += (e, i) => OpenFile(adapter.GetItem(i.Position).ToString(), adapter.GetType(i.Position));
            listView.ItemLongClick += (e, i) => ShowProperties(adapter.GetItem(i.Position).ToString());
            FindViewById<Button>(Resource.Id.button1).Click += (e, i) =>
            {
                StartActivity(new Intent(this, typeof(FileBrowser)).PutExtra("Code", code));
            };
            AlertDialog.Builder dialog = new AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);
            EditText editText = new EditText(this);
            editText.SetTextColor(Color.White);
            editText.InputType = InputTypes.ClassNumber | InputTypes.NumberVariationPassword;
            dialog.SetView(editText);
            // With the dialog not cancelable, OK is the only way out, and OK is what sets `code`.
            dialog.SetCancelable(false);
            dialog.SetPositiveButton("OK", (sender, args) =>
            {
                // Any text is accepted here, even an empty one; a wrong passcode only shows up
                // when a decrypt throws.
                code = editText.Text;
                LoadFiles();
            });
            dialog.SetTitle("Vault");
            dialog.SetMessage("Please Enter Your Password:");
            dialog.Show();
        }
        protected override void OnResume()
        {
            base.OnResume();
            // `code` stays null until OK is pressed, so a resume before that lists nothing.
            if (code != null)
                LoadFiles();
        }
        void LoadFiles()//Lists the files stored in the vault
        {
            var files = new List<File_B>();
            // Only the top-level files of the vault folder are listed; subfolders are not shown.
            foreach (var f in Directory.GetFiles(SVariables.FILE_PATH))
            {
                var name = Path.GetFileName(f);
                files.Add(new File_B { Title = name, Type = FileBrowser.CheckFileType(name) });
            }
            adapter = new FBAdapter(this, files);
            listView.Adapter = adapter;
        }
        void OpenFile(string name, string type)//Decrypts a photo or audio file into the cache and opens its viewer
        {
            // Video, document and other types aren't played here, so they go to the properties
            // screen instead.
            if (type != "Photo" && type != "Audio")
            {
                ShowProperties(name);
                return;
            }
            // The cache copy keeps the vault name, so opening the same file again overwrites it.
            var copy = Path.Combine(CacheDir.AbsolutePath, name);
            try
            {
                var bytes = File.ReadAllBytes(Path.Combine(SVariables.FILE_PATH, name));
                // Stored bytes are Base64-encoded for Crypto.Decrypt, and its Base64 result is
                // decoded back to raw bytes. This reverses the round trip in
                // FileBrowser.EncryptFile.
                var decbytes = Crypto.Decrypt(Convert.ToBase64String(bytes), code);
                File.WriteAllBytes(copy, Convert.FromBase64String(decbytes));
            }
            catch (CryptographicException)
            {
                // Only a CryptographicException is treated as a wrong passcode; other exceptions
                // are not caught here.
                Toast.MakeText(this, "Error: PassCode Is Incorrect", ToastLength.Long).Show();
                return;
            }
            var intent = new Intent(this, type == "Photo" ? typeof(ImageViewer) : typeof(AudioPlayer));
            intent.PutExtra("File", Android.Net.Uri.FromFile(new Java.IO.File(copy)).ToString());
            intent.PutExtra("Name", name);
            StartActivity(intent);
        }
        void ShowProperties(string name)
        {
            var info = new FileInfo(Path.Combine(SVariables.FILE_PATH, name));
            var intent = new Intent(this, typeof(FileProperties));
            intent.PutExtra("Name", name);
            intent.PutExtra("Extension", info.Extension);
            intent.PutExtra("Last Modification", info.LastWriteTime.ToString());
            // Length is the size of the encrypted file in the vault, not of the decrypted content.
            intent.PutExtra("Size", info.Length + " Bytes");
            intent.PutExtra("Code", code);
            StartActivity(intent);
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);
            return true;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_about:
                    StartActivity(typeof(About));
                    break;
                case Resource.Id.menu_help:
                    StartActivity(typeof(Help));
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
