/*
 * Holds the app's secondary screens and list adapters. FileBrowser walks external storage from
 * SVariables.EXTSTORFULL and encrypts a tapped file into SVariables.FILE_PATH, using the passcode
 * it receives in the "Code" extra. AudioPlayer plays the decrypted cache copy whose Uri arrives as
 * the "File" extra. FileProperties renames, deletes or exports a vault file whose name arrives as
 * the "Name" extra. FBAdapter shows File_B rows for both file lists, and HAdapter shows Helper
 * question and answer rows. In every screen here that handles the Home item, it calls
 * SVariables.ClearCache with the activity and then finishes.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.Util;
using Android.Net;
using Android.Support.V7.App;
using Android.Media;
using System.Threading.Tasks;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using System.Text;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Path = System.IO.Path;
//Class file for all classes used in Vault

namespace Vault___Secure_File_Storage
{
    /// <summary>
    /// A static screen; its only action is the toolbar's up arrow.
    /// </summary>
    [Activity(Label = "About",ScreenOrientation =ScreenOrientation.Portrait)]
    public class About:AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.About);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            // The up arrow reaches OnOptionsItemSelected as Android.Resource.Id.Home.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // ClearCache runs before Finish so that it still gets a live activity to work
                    // with.
                    SVariables.ClearCache(this);
                    this.Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.Finish();
        }
    }
    /// <summary>
    /// Plays the audio Uri given in the "File" extra, shows the "Name" extra and the duration, and
    /// keeps the seek bar in step with playback from a background thread.
    /// </summary>
    [Activity(Label = "AudioPlayer",ScreenOrientation =ScreenOrientation.Portrait)]
    public class AudioPlayer:AppCompatActivity,MediaPlayer.IOnPreparedListener
    {
        MediaPlayer mp;
        ImageButton imageButton1;
        TextView textView1;
        TextView textView2;
        SeekBar seekBar1;
        Task update;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AudioPlayer);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            imageButton1 = FindViewById<ImageButton>(Resource.Id.imageButton1);
            textView2 = FindViewById<TextView>(Resource.Id.textView2);
            textView1 = FindViewById<TextView>(Resource.Id.textView1);
            seekBar1 = FindViewById<SeekBar>(Resource.Id.seekBar1);
            update = new Task(()=>
            {
                UpdatePosition();
            });
            textView2.SetSingleLine();
            // Extras carry "Name" for display and "File" as a Uri string, which is parsed back
            // with Uri.Parse.
            var b = this.Intent.Extras;
            if(b != null)
            {
                textView2.Text = string.Format("File: {0}", b.GetString("Name"));
                mp = new MediaPlayer();
                mp.SetDataSource(this, Android.Net.Uri.Parse(b.GetString("File")));
                mp.Prepare();
                mp.SetOnPreparedListener(this);
            }
            seekBar1.StopTrackingTouch += Seekbar1_StopTrackTouch;
            // Pausing swaps the icon to play. Starting swaps it to pause and starts a fresh
            // polling thread, because the earlier one ended when IsPlaying turned false.
            imageButton1.Click += (e, i) =>
            {
                if(mp.IsPlaying)
                {
                    imageButton1.SetImageResource(Resource.Drawable.play_circle);
                    mp.Pause();
                }    
                else
                {
                    imageButton1.SetImageResource(Resource.Drawable.pause_circle);
                    mp.Start();
                    new System.Threading.Thread(new System.Threading.ThreadStart(UpdatePosition)).Start();
                }  
            };
        }
        void UpdatePosition()
        {
            try
            {
                // The loop ends once playback pauses or completes, or once OnDestroy clears `mp`.
                // The empty catch lets the thread end quietly if the player throws.
                while (mp != null && mp.IsPlaying)
                {
                    // Progress is in milliseconds, because OnPrepared sets Max to the duration in
                    // milliseconds.
                    seekBar1.Progress = mp.CurrentPosition;
                    // A 1 ms sleep means about a thousand position updates per second while
                    // playing.
                    System.Threading.Thread.Sleep(1);
                }
            }
            catch
            {

            }
        }
        private void Seekbar1_StopTrackTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            // Seeking happens only when the user lets go of the thumb, using the progress value in
            // milliseconds.
            mp.SeekTo(seekBar1.Progress);
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);
            return true;
        }
        //What happens when an item is selected off the dropdown
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_about:
                    base.StartActivity(typeof(About));
                    break;
                case Resource.Id.menu_help:
                    base.StartActivity(typeof(Help));
                    break;
                case Android.Resource.Id.Home:
                    SVariables.ClearCache(this);
                    this.Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.Finish();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            mp.Release();
            mp.Dispose();
            mp = null;
        }
        public void OnPrepared(MediaPlayer mp)
        {
            // For example, a Duration of 3725000 ms gives pos 3725. Then hours = 1, minutes =
            // 3725/60 - 60 = 2 and secs = 3725 - 3600 - 120 = 5, which reads "1 Hours: 2 Minutes:
            // 5 Seconds".
            int pos = mp.Duration / 1000;
            var hours = pos / 3600;
            var minutes = pos / 60 - hours * 60;
            var secs = pos - hours * 3600 - minutes * 60;
            String result = string.Format("{0} Hours: {1} Minutes: {2} Seconds", hours, minutes, secs);
            textView1.Text = string.Format("Duration: {0}",result);
            // Max and CurrentPosition share the millisecond unit, so the polled position maps
            // straight onto the bar.
            seekBar1.Max = mp.Duration;
            mp.Start();
            // The parameter `mp` hides the field, but UpdatePosition reads the field, which is the
            // same player set up in OnCreate.
            new System.Threading.Thread(new System.Threading.ThreadStart(UpdatePosition)).Start();
        }
    }
    /// <summary>
    /// Holds one list row. Title is the bare file or folder name, used to build paths; Type is a
    /// display label such as "Folder" or "Photo"; bitmap is the row icon.
    /// </summary>
    public class File_B
    {
        public int ImageLocation { get; set; }
        public Bitmap bitmap { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
    }
    /// <summary>
    /// Wraps the given list by reference and does not copy it. Row ids are simply positions, so
    /// they change whenever the list is rebuilt.
    /// </summary>
    public class FBAdapter:BaseAdapter<File_B>
    {
        Activity activity;
        List<File_B> list;
        public FBAdapter(Activity activity_,List<File_B>list_)
        {
            activity = activity_;
            list = list_;
        }
        public override int Count
        {
            get
            {
                return list.Count;
            }
        }
        /// <summary>
        /// Callers turn this Java string back into the file name with ToString().
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            var item = this[position];
            return new Java.Lang.String(item.Title);
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Returns the label set by whoever built the list: FileBrowser's display labels, or the
        /// raw CheckFileType category in MainActivity.
        /// </summary>
        public string GetType(int position)
        {
            var item = this[position];
            return item.Type;
        }
        /// <summary>
        /// Shared by every adapter instance. GetView overwrites it with the thumbnail ImageView's
        /// width once laid out, and LoadFromDir reads it when scaling photo thumbnails.
        /// </summary>
        public static int size = 40;//This is the height and width of the picture thumbnail 
        public override File_B this[int index]
        {
            get
            {
                return list[index];
            }
        }
        /// <summary>
        /// A recycled convertView still holds the previous row's values, so every field is set
        /// again on each call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
                view = activity.LayoutInflater.Inflate(Resource.Layout.v2files_list, parent, false);
            var item = this[position];
            view.FindViewById<TextView>(Resource.Id.txtTitle).Text = item.Title;
            view.FindViewById<TextView>(Resource.Id.textView2).Text = item.Type;
            // A null bitmap, as in MainActivity's rows, which set none, leaves the image empty.
            view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageBitmap(item.bitmap);
            // The width is 0 until the view has been laid out, so a freshly inflated row keeps the
            // last size.
            var width = view.FindViewById<ImageView>(Resource.Id.imageView1).Width;
            if (width > 0)
                size = width;//Sets size of picture thumbnail based on the width of the image view
            return view;
        }
    }
    /// <summary>
    /// Lets the user browse external storage to add files to the vault. Tapping a folder opens it,
    /// tapping a file encrypts it into the vault, and button1 goes up one level, stopping at the
    /// start directory.
    /// </summary>
    [Activity(Label = "FileBrowser",ScreenOrientation =ScreenOrientation.Portrait)]
    public class FileBrowser:AppCompatActivity
    {
        List<File_B> files = new List<File_B>();
        Android.Widget.ListView listView;
        Android.Widget.Button button1;
        FBAdapter adapter;
        string CurrentDir = SVariables.EXTSTORFULL;//Start directory
        string newdirectory = "";
        /// <summary>
        /// Stays empty when no extras arrive; it is the passcode EncryptFile hands to
        /// Crypto.Encrypt.
        /// </summary>
        string code = "";
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.FileBrowser);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            listView = FindViewById<ListView>(Resource.Id.output);
            button1 = FindViewById<Button>(Resource.Id.button1);
            var b = this.Intent.Extras;
            if (b != null)
            {
                code = b.GetString("Code");
            }
            // Starts with an empty list; LoadFromDir replaces both the list and the adapter.
            adapter = new FBAdapter(this, files);
            listView.Adapter = adapter;
            listView.ItemClick += OnListItemClick;
            LoadFromDir(CurrentDir);
            button1.Click += (e, i) =>
            {
                // The root test is a plain string comparison with SVariables.EXTSTORFULL.
                if (CurrentDir != SVariables.EXTSTORFULL)
                {//This moves up to the parent directory
                    // FullName of the parent keeps CurrentDir in the same form as the root, so the
                    // root check above still matches once the walk gets back up.
                    CurrentDir = Directory.GetParent(CurrentDir).FullName;
                    LoadFromDir(CurrentDir);
                }
            };
        }
        private void OnListItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)//Handles list item click inside FileBrowser
        {
            // The title is the entry's name inside CurrentDir.
            var b = adapter.GetItem(e.Position).ToString();
            ItemClicked(b,e);
        }
        void ItemClicked(string item,Android.Widget.AdapterView.ItemClickEventArgs e)//Triggered when a file is clicked
        {
            // Only directories are given the "Folder" label in LoadFromDir, so this check
            // separates folders from files.
            if(adapter.GetType(e.Position).Contains("Folder"))//If click item is a folder..load it's contents to listview
            {
                // The tapped name is joined to the current path, which becomes the new CurrentDir
                // before the listing reloads.
                newdirectory = Path.Combine(CurrentDir, adapter.GetItem(e.Position).ToString());
                CurrentDir = newdirectory;
                LoadFromDir(newdirectory);
            }
            else//If click item is a file..encrypt it
            {
                // The whole file is read into memory and Base64-encoded, which grows it by about a
                // third; for example, 3 bytes become 4 characters.
                var bytes = File.ReadAllBytes(Path.Combine(CurrentDir, adapter.GetItem(e.Position).ToString()));
                // The Base64 text is also kept in the shared SVariables.SELECTED_FILEDATA.
                SVariables.SELECTED_FILEDATA = Convert.ToBase64String(bytes);//Save data in a variable
                EncryptFile(adapter.GetItem(e.Position).ToString(), SVariables.SELECTED_FILEDATA);//Encrypt file
            }
        }
        void EncryptFile(string name, string info)//Encrypt file
        {
            // Crypto.Encrypt takes the Base64 text and returns Base64, which is decoded to bytes
            // before writing. MainActivity and FileProperties Base64-encode those bytes again
            // before decrypting.
            var encryptedbytes = Crypto.Encrypt(info, code);
            byte[] encryptedbytes2 = Convert.FromBase64String(encryptedbytes);
            // The vault entry keeps the source file's name, so WriteAllBytes replaces an earlier
            // vault file with the same name.
            var EncPath = System.IO.Path.Combine(SVariables.FILE_PATH, name);
            File.WriteAllBytes(EncPath, encryptedbytes2);
            Toast.MakeText(this, "File Has Been Encrypted and Added to The Vault", ToastLength.Long).Show();
            // The source is deleted only after the encrypted copy has been written, and only when
            // SVariables.DeleteSrc is set.
            if (SVariables.DeleteSrc)
            {
                File.Delete(Path.Combine(CurrentDir, name));
            }
        }
        /// <summary>
        /// Rebuilds the listing of `dir` with folders first, then files in the order
        /// Directory.GetFiles returns them. Each CheckFileType category gets an icon and a display
        /// label.
        /// </summary>
        private void LoadFromDir(string dir)//Loads items to ListView in FileBrowser
        {
            files = new List<File_B>();
            int count = 0;
            //Check Directories First
            foreach (var d in Directory.GetDirectories(dir))
            {
                var dir_name = Path.GetFileName(d);
                files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.folder), Title = dir_name, Type = "Folder" });
                count++;
            }
            //Check Files
            var Files = Directory.GetFiles(dir);
            foreach (var f in Files)
            {
                var file_name = Path.GetFileName(f);
                var type = CheckFileType(file_name);
                // Display labels differ from the categories: "Unknown" becomes "File", "Text"
                // becomes "Text File" and "S.Note" becomes "Secure Note".
                switch (type)
                {
                    case "Unknown":
                        files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.unknown), Title = file_name, Type = "File" });
                        count++;
                        break;
                    case "Photo":
                        // With thumbnails on, the whole image is decoded and then scaled to a
                        // size-by-size square, ignoring its aspect ratio.
                        if (SVariables.ShowThumbs)
                        {
                            var bytes = File.ReadAllBytes(f);
                            try
                            {
                                // FBAdapter.size is the last measured ImageView width, or 40
                                // before any row has been drawn. If the bytes don't decode,
                                // scaling throws and the catch falls back to the generic image
                                // icon.
                                files.Add(new File_B { bitmap = Bitmap.CreateScaledBitmap(BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length), FBAdapter.size, FBAdapter.size, false), Title = file_name, Type = "Photo" });
                            }
                            catch
                            {
                                files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.image), Title = file_name, Type = "Photo" });
                            }
                        }
                        else
                        {
                            files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.image), Title = file_name, Type = "Photo" });
                        }
                        count++;
                        break;
                    case "Video":
                        if (SVariables.ShowThumbs)
                        {
                            // With thumbnails on, the row shows a small video frame from
                            // ThumbnailUtils instead of the generic video icon.
                            files.Add(new File_B { bitmap = ThumbnailUtils.CreateVideoThumbnail(f, Android.Provider.ThumbnailKind.MicroKind), Title = file_name, Type = "Video" });
                        }
                        else
                        {
                            files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.video),Title=file_name,Type="Video"});
                        }
                        count++;
                        break;
                    case "Audio":
                        files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.audio), Title = file_name, Type = "Audio" });
                        count++;
                        break;
                    case "Document":
                        // The subtype tests are plain substring checks in lower or upper case
                        // only. ".xls" also matches ".xlsx", and any document matching none of the
                        // three tests is labelled "PowerPoint".
                        if (file_name.Contains(".xls") || file_name.Contains(".XLS"))
                        {
                            files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.excel), Title = file_name, Type = "SpreadSheet" });
                        }
                        else if (file_name.Contains(".docx") || file_name.Contains(".DOCX"))
                        {
                            files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.word), Title = file_name, Type = "Word Document" });
                        }
                        else if (file_name.Contains(".pdf") || file_name.Contains(".PDF"))
                        {
                            files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.pdf), Title = file_name, Type = "PDF" });
                        }
                        else
                        {
                            files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.powerpoint), Title = file_name, Type = "PowerPoint" });
                        }
                        count++;
                        break;
                    case "APK":
                        files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.android), Title = file_name, Type = "APK" });
                        count++;
                        break;
                    case "Text":
                        files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.unknown), Title = file_name, Type = "Text File" });
                        count++;
                        break;
                    case "S.Note":
                        files.Add(new File_B { bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.unknown), Title = file_name, Type = "Secure Note" });
                        count++;
                        break;
                }
            }
            // Replacing the adapter field as well keeps the click handlers indexing the list that
            // is now on screen.
            adapter = new FBAdapter(this, files);
            listView.Adapter = adapter;
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Reloading on resume refreshes the listing whenever the screen comes back into view.
            LoadFromDir(CurrentDir);
        }
        /// <summary>
        /// Checks the categories in a fixed order: Photo, Video, Audio, Document, Text, APK, then
        /// S.Note. The first list with an entry found anywhere in the name wins, so a name holding
        /// entries from two lists gets the earlier category. Matching is case-sensitive Contains,
        /// and a name that matches nothing is "Unknown".
        /// </summary>
        internal static string CheckFileType(string filename)//Called by LoadFromDir() and MainActivity to classify file
        {
            var photo = SVariables.PhotosExtensions();
            foreach (var p in photo)
            {
                if (filename.Contains(p))
                    return "Photo";
            }
            var video = SVariables.VideoExtensions();
            foreach (var p in video)
            {
                if (filename.Contains(p))
                    return "Video";
            }
            var audio = SVariables.AudioExtensions();
            foreach (var p in audio)
            {
                if (filename.Contains(p))
                    return "Audio";
            }
            var doc = SVariables.DocumentExtensions();
            foreach (var p in doc)
            {
                if (filename.Contains(p))
                    return "Document";
            }
            var text = SVariables.TextExtensions();
            foreach (var p in text)
            {
                if (filename.Contains(p))
                    return "Text";
            }
            var apk = SVariables.APKExtensions();
            foreach (var p in apk)
            {
                if (filename.Contains(p))
                    return "APK";
            }
            var note = SVariables.SecureNotesExtensions();
            foreach (var p in note)
            {
                if (filename.Contains(p))
                    return "S.Note";
            }
            return "Unknown";
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);
            return true;
        }
        //What happens when an item is selected off the dropdown
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch(item.ItemId)
            {
                case Resource.Id.menu_about:
                    base.StartActivity(typeof(About));
                    break;
                case Resource.Id.menu_help:
                    base.StartActivity(typeof(Help));
                    break;
                case Android.Resource.Id.Home:
                    SVariables.ClearCache(this);
                    this.Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
    /// <summary>
    /// Shows a vault file's details from the extras. Lets the user rename it in place, delete it
    /// after a confirmation, or export a decrypted copy to SVariables.EXPORT_PATH once the passcode
    /// is typed again.
    /// </summary>
    [Activity(Label = "FileProperties",ScreenOrientation =ScreenOrientation.Portrait)]
    public class FileProperties:AppCompatActivity
    {
        TextView textView1;
        TextView textView2;
        TextView textView3;
        TextView textView4;
        Android.Widget.Button button2;
        Android.Widget.Button button3;
        Android.Widget.Button button4;
        string code;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.FileProperties);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            textView1 = FindViewById<TextView>(Resource.Id.textView1);
            textView4 = FindViewById<TextView>(Resource.Id.textView14);
            textView2 = FindViewById<TextView>(Resource.Id.textView7);
            textView3 = FindViewById<TextView>(Resource.Id.textView10);
            button2 = FindViewById<Button>(Resource.Id.button2);
            button3 = FindViewById<Button>(Resource.Id.button3);
            button4 = FindViewById<Button>(Resource.Id.button4);
            var b = this.Intent.Extras;
            if(b != null)
            {
                textView1.Text = b.GetString("Name");
                textView2.Text = b.GetString("Extension");
                textView3.Text = b.GetString("Last Modification");
                textView4.Text = b.GetString("Size");
                // The passcode from MainActivity is kept to check it against the one typed before
                // exporting.
                code = b.GetString("Code");
            }
            button2.Click += (e, i) =>
                {
                    AlertDialog.Builder dialog = new AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);
                    EditText editText = new EditText(this);
                    editText.SetTextColor(Color.White);
                    dialog.SetView(editText);
                    dialog.SetPositiveButton("OK", (sender, args) =>
                    {
                            //First make sure file name has no illegal characters
                            string[] chars = { "/", ".", "'", " ", "@" };
                        // Fails on an empty name or any listed character. For example, "my file"
                        // fails on the space, and banning "." stops the user from changing the
                        // extension, which is added back from the old name.
                        bool conditionmet = true;
                        foreach (var t in chars)
                        {
                            if (editText.Text.Contains(t) || editText.Text == "")
                            {
                                conditionmet = false;
                            }
                        }
                            //Second make sure name doesn't already exist
                            var path = Path.Combine(SVariables.FILE_PATH, editText.Text + (Path.GetExtension(Path.Combine(SVariables.FILE_PATH, textView1.Text))));
                        // Renaming "photo.jpg" with the text "trip" gives FILE_PATH/trip.jpg,
                        // which is checked for an existing file before anything moves.
                        if (conditionmet && File.Exists(path))
                        {
                            Toast.MakeText(this, "Error: This Filename Already Exists!", ToastLength.Long).Show();
                        }
                        else if (conditionmet && !File.Exists(path))
                        {
                            // Copy then delete works as a move. textView1 takes the new name so
                            // that a later delete or export in this screen targets it.
                            File.Copy(Path.Combine(SVariables.FILE_PATH, textView1.Text), path);
                            File.Delete(Path.Combine(SVariables.FILE_PATH, textView1.Text));
                            textView1.Text = Path.GetFileName(path);
                            dialog.Dispose();
                        }
                        else
                        {
                            Toast.MakeText(this, "Error: Name Contains Illegal Characters", ToastLength.Long).Show();
                        }
                    });
                    dialog.SetNegativeButton("Cancel", (sender, args) =>
                    {
                        dialog.Dispose();
                    });
                    dialog.SetTitle("Alert");
                    dialog.SetMessage("Choose a New File Name");
                    dialog.Show();
                };
            button3.Click += (e, i) =>
                {
                    AlertDialog.Builder dialog = new AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);
                    dialog.SetPositiveButton("OK", (sender, args) =>
                    {
                        // Deletion needs no passcode. Finishing returns to MainActivity, whose
                        // OnResume reloads the list.
                        File.Delete(Path.Combine(SVariables.FILE_PATH, textView1.Text));
                        dialog.Dispose();
                        this.Finish();
                    });
                    dialog.SetNegativeButton("Cancel", (sender, args) =>
                    {
                        dialog.Dispose();
                    });
                    dialog.SetTitle("Alert");
                    dialog.SetMessage("You Are About to Delete This File");
                    dialog.Show();
                };
            button4.Click += (e, i) =>
            {
                AlertDialog.Builder dialog = new AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);
                EditText editText = new EditText(this);
                editText.SetTextColor(Color.White);
                editText.InputType = InputTypes.ClassNumber | InputTypes.NumberVariationPassword;
                dialog.SetView(editText);
                dialog.SetPositiveButton("OK", (sender, args) =>
                {
                    // The typed text must equal the passcode from the extras. If no "Code" extra
                    // arrived, `code` is null and no typed text matches.
                    if(editText.Text != code)
                    {
                            Toast.MakeText(this, "Error: PassCode Is Incorrect", ToastLength.Long).Show();
                    }
                    else
                    {
                            //This creates export directory if it doesn't exist
                            if (!Directory.Exists(SVariables.EXPORT_PATH))//If export directory doesn't exist create a new one
                            Directory.CreateDirectory(SVariables.EXPORT_PATH);
                        try
                        {
                            var bytes = File.ReadAllBytes(Path.Combine(SVariables.FILE_PATH, textView1.Text));
                            var encdata = Convert.ToBase64String(bytes);
                            // This is the same Base64 round trip as MainActivity.OpenFile: the
                            // stored bytes are encoded, decrypted, then decoded to the original
                            // content.
                            var decbytes = Crypto.Decrypt(encdata, code);
                            byte[] decbytes2 = Convert.FromBase64String(decbytes);
                            // Creates or truncates the export file once the data has decrypted.
                            // WriteAllBytes below replaces its contents anyway, so an older export
                            // with the same name is overwritten.
                            File.Create(Path.Combine(SVariables.EXPORT_PATH, textView1.Text)).Close();
                            // The export keeps the vault name, extension included.
                            File.WriteAllBytes(Path.Combine(SVariables.EXPORT_PATH, textView1.Text), decbytes2);
                            Android.Widget.Toast.MakeText(this, "File Has Been Exported", Android.Widget.ToastLength.Long).Show();
                            this.Finish();
                        }
                        catch (System.Security.Cryptography.CryptographicException)
                        {
                            //The launcher takes any passcode, so a wrong one is only found here
                            Toast.MakeText(this, "Error: PassCode Is Incorrect", ToastLength.Long).Show();
                        }
                    }
                });
                dialog.SetNegativeButton("Cancel", (sender, args) =>
                {
                    dialog.Dispose();
                });
                dialog.SetTitle("Warning");
                dialog.SetMessage("Exporting This File Will Decrypt It And Therefore Make It Accessibile to Anyone on This Device. Please Enter Your Password:");
                dialog.Show();
            }; 
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);
            return true;
        }
        //What happens when an item is selected off the dropdown
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_about:
                    base.StartActivity(typeof(About));
                    break;
                case Resource.Id.menu_help:
                    base.StartActivity(typeof(Help));
                    break;
                case Android.Resource.Id.Home:
                    SVariables.ClearCache(this);
                    this.Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
    /// <summary>
    /// Holds one help entry: a question and its answer.
    /// </summary>
    public class Helper
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }
    /// <summary>
    /// Lists Helper entries by reference. GetItem returns the question, and GetAnswer gives the
    /// answer for the same position.
    /// </summary>
    public class HAdapter:BaseAdapter<Helper>
    {
        Activity activity;
        List<Helper> list;
        public HAdapter(Activity activity_,List<Helper>list_)
        {
            activity = activity_;
            list = list_;
        }
        public override int Count
        {
            get
            {
                return list.Count;
            }
        }
        public override Java.Lang.Object GetItem(int position)
        {
            var item = this[position];
            return new Java.Lang.String(item.Question);
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public string GetAnswer(int position)
        {
            var item = this[position];
            return item.Answer;
        }
        public override Helper this[int index]
        {
            get
            {
                return list[index];
            }
        }
        /// <summary>
        /// Both text views are filled on each call, because a recycled row keeps its old question
        /// and answer.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
                view = activity.LayoutInflater.Inflate(Resource.Layout.helper_layout, parent, false);
            var item = this[position];
            view.FindViewById<TextView>(Resource.Id.helpTitle).Text = item.Question;
            view.FindViewById<TextView>(Resource.Id.help_answer).Text = item.Answer;
            return view;
        }
    }
}
