// A stand-in for Android: activities, contexts, intents, bundles, storage, resources and dialogs, with only
// what the app calls. No pixels are drawn; DESIGN.md says what it does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Empty here, where Xamarin.Android's Dispose releases the Java peer.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class String : Object
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            // Path.GetFullPath resolves "." and ".." segments, which Java's getAbsolutePath leaves
            // as they are.
            AbsolutePath = Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.Util
{
    public static class Log
    {
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout
    {
    }
}

namespace Android.Support.Design.Widget
{
    public class NavigationView
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string GetString(string key)
        {
            values.TryGetValue(key, out var value);
            return value;
        }
    }

    public static class Environment
    {
        // The device's storage is one folder: ANDROID_DEVICE_ROOT, or ./device.
        internal static Java.IO.File Folder(string name)
        {
            // Each access creates the folder under ANDROID_DEVICE_ROOT or ./device, while Android
            // does not create its storage root on access.
            var path = Path.Combine(System.Environment.GetEnvironmentVariable("ANDROID_DEVICE_ROOT") ?? "device", name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public static Java.IO.File ExternalStorageDirectory => Folder("sdcard");
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.Content.Res
{
    // The app's resources: names and ids from the Resource class that its ResourceDesigner attribute names,
    // files from the Resources folder copied beside its assembly.
    public class Resources
    {
        readonly string folder;
        internal readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        internal Resources(Assembly app)
        {
            folder = Path.Combine(Path.GetDirectoryName(app.Location), "Resources");
            var designer = app.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
            foreach (var kind in app.GetType(designer.FullName).GetNestedTypes())
            {
                foreach (var field in kind.GetFields())
                {
                    names[(int)field.GetValue(null)] = field.Name;
                    if (kind.Name == "Id")
                        ids[field.Name] = (int)field.GetValue(null);
                }
            }
        }

        internal string FileOf(string kind, int id, string extension)
        {
            return Path.Combine(folder, kind, names[id] + extension);
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Java.IO.File FilesDir => Android.OS.Environment.Folder("data/files");
        public Java.IO.File CacheDir => Android.OS.Environment.Folder("data/cache");
    }

    public class Intent
    {
        internal readonly Type type;

        public Intent(Context context, Type type)
        {
            // The context is ignored, while Android takes the component's package name from it.
            this.type = type;
        }

        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            Extras = Extras ?? new Bundle();
            Extras.values[name] = value;
            return this;
        }
    }

    /// <summary>
    /// Lacks Xamarin.Android's Which property, which names the clicked button.
    /// </summary>
    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Activity : Context
    {
        internal View content;
        internal readonly Menu menu = new Menu();
        internal Android.Support.V7.App.AlertDialog.Builder dialog;
        internal bool finishing;
        Resources resources;

        public Intent Intent { get; internal set; }
        public Resources Resources => resources = resources ?? new Resources(GetType().Assembly);
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater => new MenuInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            finishing = true;
        }

        public void SetContentView(int layoutResID)
        {
            content = LayoutInflater.Inflate(layoutResID, null, false);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return content.FindViewById<T>(id);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public void StartActivity(Intent intent)
        {
            Host.starting.Enqueue(intent);
        }

        internal void Create()
        {
            // OnCreate always gets null, and no OnStart, OnPause or OnStop runs here, while
            // Android passes the saved bundle when it recreates an activity.
            OnCreate(null);
            OnCreateOptionsMenu(menu);
            OnResume();
        }

        internal void Resume()
        {
            OnResume();
        }

        internal void Destroy()
        {
            OnDestroy();
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            // The toolbar is ignored, while AppCompat makes it the action bar that shows the title
            // and menu.
            SupportActionBar = new ActionBar();
        }
    }

    public class ActionBar
    {
        /// <summary>
        /// Empty here, and the host's up command reaches OnOptionsItemSelected whether or not this
        /// was called.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }
    }

    public static class AlertDialog
    {
        // Show makes it its activity's shown dialog; the host runs a button's handler and dismisses it.
        public class Builder : Java.Lang.Object
        {
            readonly Activity activity;
            internal string title, message;
            internal View view;
            internal bool cancelable = true;
            internal readonly string[] buttons = new string[2];
            internal readonly EventHandler<DialogClickEventArgs>[] handlers = new EventHandler<DialogClickEventArgs>[2];

            public Builder(Context context, int themeResId)
            {
                activity = (Activity)context;
            }

            public void SetTitle(string title)
            {
                this.title = title;
            }

            public void SetMessage(string message)
            {
                this.message = message;
            }

            public void SetView(View view)
            {
                this.view = view;
            }

            public void SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
            }

            public void SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons[0] = text;
                handlers[0] = handler;
            }

            public void SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons[1] = text;
                handlers[1] = handler;
            }

            public void Show()
            {
                // Show returns nothing, while AppCompat's returns the AlertDialog, and a second
                // Show replaces the first instead of stacking over it.
                activity.dialog = this;
            }
        }
    }
}
