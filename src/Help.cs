using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace Vault___Secure_File_Storage
{
    [Activity(Label = "Help", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Help : AppCompatActivity
    {
        private ListView listView;
        List<Helper> helpList = new List<Helper>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.help_layout);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            listView = FindViewById<ListView>(Resource.Id.listView1);

            // This adapter starts over an empty list; LoadFAQ replaces it once the entries exist.
            HAdapter adapter = new HAdapter(this, helpList);
            listView.Adapter = adapter;

            LoadFAQ();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch(item.ItemId)
            {
                // The toolbar up arrow clears the SVariables cache before closing this screen.
                case Android.Resource.Id.Home:
                    SVariables.ClearCache(this);
                    Finish();
                break;
            }
            return base.OnOptionsItemSelected(item);
        }


        private void LoadFAQ()
        {
            // A fresh list is built on each call, and a new adapter is set over it below, so the
            // rows shown are always those built here, never the list given to the first adapter.
            helpList = new List<Helper>();
            var Questions = new string[] {"How Do i Reset My Password?", "How Are My Files Protected?", "Can i Export My Files?", "How Do i Delete My Stored Files?", "The App Crashes When I Try to  Add a new File. How Do i Fix This?", "Why Does It Take Long For My Video/Audio File to Load?", "I Forgot My Password, Can I Still Recover My Files? "};
            var Answers = new string[] { @"Press the Settings Icon Located in the Navigation View and Select 'Change Password'", "Files Are Encrypted Using AES With a 256 Bit Key.", "View The File Properties By Holding Down on The File and Then Click 'Export'", "You Can View The File Properties By Holding Down On The File Which Would Give You the Option To Delete It.", "If The Folder Selected Contains Alot Of Media Files Such as Photos And Videos, Then This Would Cause The App to Crash. To Prevent This, You Can Either Uncheck the 'Show Media Thumbnails' In The Settings Menu, Or You Could Move The Media Files To a Smaller Folder", "This Is Because the File Gets Loaded Into Memory Which Thereby Reduces The Chance Of Buffering Occurring.", "Files Cannot Be Recovered If You Forget Your Password."
            };

            // Questions and Answers are paired by index, so Answers must hold at least as many
            // entries as Questions or Answers[i] throws; both hold seven now.
            for (int i = 0; i < Questions.Length; i++)
            {
                helpList.Add(new Helper { Question = Questions[i], Answer = Answers[i] });
            }

            HAdapter adapter = new HAdapter(this, helpList);
            listView.Adapter = adapter;
        }

    }
}
