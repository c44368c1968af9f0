// A stand-in for Android: the host's part. It launches the app's launcher activity, keeps the back stack and
// the main-thread queue, acts on a user's command (DESIGN.md "The start") and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class Host
    {
        static readonly List<Activity> stack = new List<Activity>();
        internal static readonly Queue<Intent> starting = new Queue<Intent>();
        internal static readonly Queue<Action> posted = new Queue<Action>();
        internal static readonly List<string> toasts = new List<string>();

        public static Activity Top => stack.LastOrDefault();

        // Starts the activity that the app marks MainLauncher, on a fresh back stack, and gives the screen.
        public static string Launch(Assembly app)
        {
            stack.Clear();
            toasts.Clear();
            var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            starting.Enqueue(new Intent(null, main));
            return Settle();
        }

        // Acts on one command on the top activity, or on its shown dialog, and gives the screen, or a message
        // where the command or the id is not known here.
        public static string Run(string line)
        {
            var words = line.Trim().Split(' ', 3);
            var arg = words.Length > 1 ? words[1] : "";
            var activity = Top;
            if (activity == null)
                return "the app has closed";
            var dialog = activity.dialog;
            var view = activity.Resources.ids.TryGetValue(arg, out var id) ? activity.content.FindViewById<View>(id) : null;
            var list = activity.content.All().OfType<ListView>().FirstOrDefault();
            var seekBar = activity.content.All().OfType<SeekBar>().FirstOrDefault();
            var menuItem = activity.menu.items.Find(i => i.ItemId == id);
            var isRow = int.TryParse(arg, out var row) && row >= 0 && row < (list?.Adapter?.Count ?? 0);
            if (dialog != null && words[0] != "ok" && words[0] != "cancel" && words[0] != "back" && !(words[0] == "type" && arg == "dialog"))
                return "a dialog is shown: ok, cancel, back or type dialog TEXT";
            switch (words[0])
            {
                case "ok":
                case "cancel":
                    if (dialog == null)
                        return "no dialog is shown";
                    activity.dialog = null;
                    dialog.handlers[words[0] == "ok" ? 0 : 1]?.Invoke(dialog, new DialogClickEventArgs());
                    break;
                case "back":
                    if (dialog == null)
                        activity.OnBackPressed();
                    else if (dialog.cancelable)
                        activity.dialog = null;
                    break;
                case "type" when (arg == "dialog" ? dialog?.view : view) is TextView text:
                    text.Text = words.Length > 2 ? words[2] : "";
                    break;
                case "tap" when view != null:
                    view.PerformClick();
                    break;
                case "item" when isRow:
                case "hold" when isRow:
                    list.Tap(row, words[0] == "hold");
                    break;
                case "seek" when int.TryParse(arg, out var ms) && seekBar != null:
                    seekBar.Seek(ms);
                    break;
                case "menu" when menuItem != null:
                    activity.OnOptionsItemSelected(menuItem);
                    break;
                case "up":
                    activity.OnOptionsItemSelected(new MenuItem { ItemId = Android.Resource.Id.Home });
                    break;
                case "tap":
                case "type":
                case "item":
                case "hold":
                case "seek":
                case "menu":
                    return $"'{arg}' is not on this screen";
                default:
                    return "commands: tap ID, type ID TEXT, type dialog TEXT, item N, hold N, seek MS, menu ID, up, back, ok, cancel, quit";
            }
            return Settle();
        }

        // Runs what the OS would do once a handler returns: posted callbacks, finishing and starting activities.
        static string Settle()
        {
            while (true)
            {
                var done = stack.FindLast(a => a.finishing);
                if (posted.Count > 0)
                {
                    posted.Dequeue()();
                }
                else if (done != null)
                {
                    var wasTop = done == Top;
                    stack.Remove(done);
                    // Destroyed before the activity below resumes; on Android the one below
                    // resumes first and the finished one is destroyed after.
                    done.Destroy();
                    if (wasTop)
                        Top?.Resume();
                }
                else if (starting.Count > 0)
                {
                    var intent = starting.Dequeue();
                    var next = (Activity)Activator.CreateInstance(intent.type);
                    next.Intent = intent;
                    stack.Add(next);
                    next.Create();
                }
                else
                {
                    return Screen();
                }
            }
        }

        public static string Screen()
        {
            var activity = Top;
            if (activity == null)
                return "the app has closed";
            var res = activity.Resources;
            var screen = new StringBuilder($"== {activity.GetType().GetCustomAttribute<ActivityAttribute>().Label} ==\n");
            foreach (var item in activity.menu.items)
                screen.Append($"menu {res.names[item.ItemId]}: {item.title}\n");
            foreach (var view in activity.content.All().Where(v => v.id != 0))
                screen.Append($"{res.names[view.id]}{(view.Show(res) is string shown ? ": " + shown : "")}\n");
            var dialog = activity.dialog;
            if (dialog != null)
                screen.Append($"dialog: {dialog.title} | {dialog.message}{(dialog.view is TextView text ? " | text: " + text.Text : "")} | [{string.Join("] [", dialog.buttons.Where(b => b != null))}]\n");
            foreach (var toast in toasts)
                screen.Append($"toast: {toast}\n");
            toasts.Clear();
            return screen.ToString();
        }
    }
}
