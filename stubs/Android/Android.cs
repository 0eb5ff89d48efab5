// Stand-in for the Android platform (Android.App, .Content, .Content.Res, .Net, .OS, .Views, .Runtime,
// .Widget). Android is the host of the game; this is the plain desktop replacement that lets the
// game's own code run: assets come from the Assets folder beside the program, dialogs go to the
// console, and the "UI thread" is the game loop (see AndroidGameActivity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Android.Runtime
{
    /// <summary>Marks a Java object handed to Android; nothing to do here.</summary>
    public interface IJavaObject
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Views
{
    public class View
    {
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 1024
    }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }
        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text)
        {
            this.text = text;
        }
        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }
        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        /// <summary>Opens a file of the Assets folder copied beside the program.</summary>
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}

namespace Android.Content.PM
{
    public class ResolveInfo
    {
    }

    public class PackageManager
    {
        /// <summary>No store app is installed on this machine, so nothing can handle an intent.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Android.Content.Intent intent, int flags)
        {
            return new List<ResolveInfo>();
        }
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }
    }

    public class Context
    {
        public virtual string PackageName => "com.example.puzzlegame";
        public Context ApplicationContext => this;
        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public virtual void StartActivity(Intent intent)
        {
            Console.WriteLine("StartActivity: " + intent.Action + " " + intent.Data);
        }
    }
}

namespace Android.Widget
{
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
        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }
        public void Show()
        {
            Console.WriteLine("Toast: " + text);
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public int Which { get; }
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }
    }

    public class Activity : Android.Content.Context
    {
        readonly Queue<Action> uiActions = new Queue<Action>();
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        /// <summary>What the host does when it starts the activity.</summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public virtual void SetContentView(Android.Views.View view)
        {
        }

        /// <summary>Queues the action for the UI thread, which AndroidGameActivity runs once a frame.</summary>
        public void RunOnUiThread(Action action)
        {
            lock (uiActions)
            {
                uiActions.Enqueue(action);
            }
        }

        /// <summary>Runs the actions queued before this frame; those queued meanwhile wait for the next one.</summary>
        protected void RunUiActions()
        {
            int count;
            lock (uiActions)
            {
                count = uiActions.Count;
            }
            for (int i = 0; i < count; i++)
            {
                Action action;
                lock (uiActions)
                {
                    action = uiActions.Dequeue();
                }
                action();
            }
        }

        public virtual void Finish()
        {
        }
    }

    public class AlertDialog
    {
        readonly Builder builder;
        AlertDialog(Builder builder)
        {
            this.builder = builder;
        }

        /// <summary>
        /// Prints the dialog with numbered buttons and reads the number of the chosen one from
        /// standard input on a background thread; the handler then runs on the activity's UI thread.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("== " + builder.title + " ==");
            Console.WriteLine(builder.message);
            for (int i = 0; i < builder.buttons.Count; i++)
            {
                Console.WriteLine((i + 1) + ") " + builder.buttons[i].Item1);
            }
            Console.WriteLine("Type the number of your choice and press Enter:");
            new Thread(() =>
            {
                while (true)
                {
                    string line = Console.In.ReadLine();
                    if (line == null)
                    {
                        return;
                    }
                    if (int.TryParse(line.Trim(), out int choice) && choice >= 1 && choice <= builder.buttons.Count)
                    {
                        var button = builder.buttons[choice - 1];
                        builder.activity.RunOnUiThread(() => button.Item2?.Invoke(this, new DialogClickEventArgs(choice - 1)));
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public class Builder
        {
            internal readonly Activity activity;
            internal string title = "";
            internal string message = "";
            internal readonly List<Tuple<string, EventHandler<DialogClickEventArgs>>> buttons = new List<Tuple<string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Activity activity)
            {
                this.activity = activity;
            }
            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }
            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }
            public Builder SetCancelable(bool cancelable)
            {
                return this;
            }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add(Tuple.Create(text, handler));
                return this;
            }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add(Tuple.Create(text, handler));
                return this;
            }
            public AlertDialog Show()
            {
                AlertDialog dialog = new AlertDialog(this);
                dialog.Show();
                return dialog;
            }
        }
    }
}
