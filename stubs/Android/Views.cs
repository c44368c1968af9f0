// A stand-in for Android: views and widgets that keep their state, layouts and menus inflated from the app's
// Resources folder, adapters and toasts. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassNumber = 2,
        NumberVariationPassword = 16
    }
}

namespace Android.Views
{
    public interface IMenu
    {
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    internal class Menu : IMenu
    {
        internal readonly List<MenuItem> items = new List<MenuItem>();
    }

    internal class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        internal string title;
    }

    public class View : Java.Lang.Object
    {
        internal int id;
        internal readonly List<View> children = new List<View>();
        // The width from the layout file; Width takes it only when a list lays its row out.
        internal int layoutWidth;

        public int Width { get; internal set; }
        public event EventHandler Click;

        internal void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)All().FirstOrDefault(v => v.id == id);
        }

        internal IEnumerable<View> All()
        {
            return new[] { this }.Concat(children.SelectMany(c => c.All()));
        }

        // What the screen shows of this view; null where there is nothing to show.
        internal virtual string Show(Resources res)
        {
            return null;
        }
    }

    public class ViewGroup : View
    {
    }

    public class LayoutInflater
    {
        internal static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            ["LinearLayout"] = typeof(ViewGroup),
            ["android.support.v7.widget.Toolbar"] = typeof(Android.Support.V7.Widget.Toolbar),
            ["TextView"] = typeof(TextView),
            ["Button"] = typeof(Button),
            ["ImageView"] = typeof(ImageView),
            ["ImageButton"] = typeof(ImageButton),
            ["SeekBar"] = typeof(SeekBar),
            ["ListView"] = typeof(ListView)
        };
        readonly Resources res;

        internal LayoutInflater(Activity activity)
        {
            res = activity.Resources;
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // root and attachToRoot are ignored, while Android uses root for the layout params and
            // adds the view to it when attachToRoot is true.
            return Build(XDocument.Load(res.FileOf("layout", resource, ".axml")).Root);
        }

        View Build(XElement element)
        {
            // Only the tags in kinds inflate, and any other throws KeyNotFoundException, while
            // Android inflates any view class it can load.
            var view = (View)Activator.CreateInstance(kinds[element.Name.LocalName]);
            view.id = Id(res, element);
            // Only a number with dp, such as 120dp, becomes a width, while match_parent,
            // wrap_content and other units leave 0, where Android measures them.
            int.TryParse(((string)element.Attribute(android + "layout_width"))?.Replace("dp", ""), out var width);
            view.layoutWidth = width;
            if (view is TextView text)
                text.Text = (string)element.Attribute(android + "text");
            if (view is ImageView image)
                image.image = ((string)element.Attribute(android + "src"))?.Replace("@drawable/", "");
            foreach (var child in element.Elements())
                view.children.Add(Build(child));
            return view;
        }

        internal static int Id(Resources res, XElement element)
        {
            var id = (string)element.Attribute(android + "id");
            return id == null ? 0 : res.ids[id.Replace("@+id/", "")];
        }
    }

    public class MenuInflater
    {
        readonly Resources res;

        internal MenuInflater(Activity activity)
        {
            res = activity.Resources;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (var item in XDocument.Load(res.FileOf("menu", menuRes, ".xml")).Root.Elements("item"))
                ((Menu)menu).items.Add(new MenuItem { ItemId = LayoutInflater.Id(res, item), title = (string)item.Attribute(LayoutInflater.android + "title") });
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public string Text { get; set; }

        public void SetSingleLine()
        {
        }

        public void SetTextColor(Color color)
        {
        }

        internal override string Show(Resources res)
        {
            return Text;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context)
        {
        }

        public InputTypes InputType { get; set; }
    }

    public class Button : TextView
    {
    }

    public class ImageView : View
    {
        // A drawable's name, a bitmap or a URI.
        internal object image;

        public void SetImageURI(Android.Net.Uri uri)
        {
            image = uri;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            image = bm;
        }

        public void SetImageResource(int resId)
        {
            image = resId;
        }

        internal override string Show(Resources res)
        {
            return image is int resId ? res.names[resId] : image?.ToString();
        }
    }

    public class ImageButton : ImageView
    {
    }

    public class SeekBar : View
    {
        public int Progress { get; set; }
        public int Max { get; set; }
        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        internal void Seek(int progress)
        {
            Progress = Math.Clamp(progress, 0, Max);
            // Only StopTrackingTouch fires, while Android also raises StartTrackingTouch and
            // ProgressChanged for a drag.
            StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs());
        }

        internal override string Show(Resources res)
        {
            return Progress + "/" + Max;
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
        }
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            /// <summary>
            /// Only Position is set, while Xamarin.Android's args also carry the parent, the row
            /// view and the row id.
            /// </summary>
            public int Position { get; internal set; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public int Position { get; internal set; }
        }
    }

    public class ListView : AdapterView
    {
        public BaseAdapter Adapter { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        readonly List<View> rows = new List<View>();

        internal void Tap(int position, bool hold)
        {
            if (hold)
                ItemLongClick?.Invoke(this, new ItemLongClickEventArgs { Position = position });
            else
                ItemClick?.Invoke(this, new ItemClickEventArgs { Position = position });
        }

        // One line a row, from the row view that the adapter makes. A row made before is handed back to be
        // reused; a new one is laid out only after the adapter returns it, so its widths are 0 until then.
        internal override string Show(Resources res)
        {
            var lines = "";
            for (int i = 0; i < (Adapter?.Count ?? 0); i++)
            {
                var row = Adapter.GetView(i, i < rows.Count ? rows[i] : null, this);
                if (i == rows.Count)
                    rows.Add(row);
                foreach (var view in row.All())
                    view.Width = view.layoutWidth;
                lines += $"\n  [{i}] " + string.Join(" | ", row.All().Select(v => v.Show(res)).Where(s => s != null));
            }
            return lines;
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // The duration is ignored, and the toast shows on the next screen printed and is then
            // cleared.
            return new Toast(text);
        }

        public void Show()
        {
            Host.toasts.Add(text);
        }
    }
}
