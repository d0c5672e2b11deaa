// Stand-in for the phone, and the app's start: it launches the MainLauncher activity and shows the screen on top
// in the terminal. A number taps that button, b is Back, h is Home (then Enter returns to the app), r turns the phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// The phone: the app's started activities, the last one not finished being the screen.
    /// </summary>
    public static class Device
    {
        private static readonly List<Activity> activities = new List<Activity>();

        /// <summary>
        /// Thread of the user's input; a screen started on another one (the countdown's) is shown at once.
        /// </summary>
        private static int inputThread;

        /// <summary>
        /// The activity on screen, null once all are finished.
        /// </summary>
        public static Activity Screen
        {
            get
            {
                lock (activities)
                {
                    return activities.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Set when the app moves its task to the background.
        /// </summary>
        public static bool InBackground { get; internal set; }

        /// <summary>
        /// True while the app shows a screen.
        /// </summary>
        public static bool Running => !InBackground && Screen != null;

        /// <summary>
        /// Starts the app: its context, then the activity whose [Activity] says MainLauncher = true.
        /// </summary>
        public static void Start()
        {
            lock (activities)
            {
                activities.Clear();
                InBackground = false;
                inputThread = Environment.CurrentManagedThreadId;
                Application.Context = new Application();
                var launcher = typeof(Device).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                Application.Context.StartActivity(new Intent(Application.Context, launcher));
            }
        }

        /// <summary>
        /// Creates the intent's activity and runs its OnCreate; an address is only shown, as no app here opens it.
        /// </summary>
        internal static void Launch(Intent intent)
        {
            if (intent.type == null)
            {
                Console.WriteLine("No app on this device opens " + intent.data);
                return;
            }
            lock (activities)
            {
                var activity = (Activity)Activator.CreateInstance(intent.type);
                activities.Add(activity);
                activity.Create();
                if (Environment.CurrentManagedThreadId != inputThread)
                {
                    Console.Write(Render());
                }
            }
        }

        internal static void Close(Activity activity)
        {
            lock (activities)
            {
                activities.Remove(activity);
            }
        }

        /// <summary>
        /// Handles a line typed by the user: a button's number, b (Back), h (Home) or r (rotation).
        /// </summary>
        public static void Input(string line)
        {
            lock (activities)
            {
                var screen = Screen;
                var dialog = screen.dialog;
                if (line == "b")
                {
                    if (dialog != null)
                    {
                        screen.dialog = null;
                    }
                    else
                    {
                        screen.OnBackPressed();
                    }
                }
                else if (line == "h")
                {
                    screen.LeaveHint();
                }
                else if (line == "r")
                {
                    Rotate(screen);
                }
                else if (int.TryParse(line, out var number) && number > 0 && dialog != null)
                {
                    if (number <= dialog.buttons.Count)
                    {
                        screen.dialog = null;
                        dialog.buttons[number - 1].Handler(dialog, new DialogClickEventArgs());
                    }
                }
                else if (number > 0)
                {
                    var buttons = new List<Button>();
                    Draw(screen.content, new StringBuilder(), buttons);
                    if (number <= buttons.Count)
                    {
                        buttons[number - 1].PerformClick();
                    }
                }
            }
        }

        /// <summary>
        /// Turns the phone: an activity that handles the orientation and size changes is told of them; any other is
        /// created anew with its saved state, as the platform does, and its dialog is gone.
        /// </summary>
        private static void Rotate(Activity screen)
        {
            var rotation = ConfigChanges.Orientation | ConfigChanges.ScreenSize;
            if ((screen.GetType().GetCustomAttribute<ActivityAttribute>().ConfigurationChanges & rotation) == rotation)
            {
                screen.OnConfigurationChanged(new Configuration());
                return;
            }
            var activity = (Activity)Activator.CreateInstance(screen.GetType());
            activities[activities.IndexOf(screen)] = activity;
            activity.Create(new Bundle());
        }

        /// <summary>
        /// The screen on top as text: its title, its views in order, its buttons numbered, then the open dialog.
        /// </summary>
        public static string Render()
        {
            lock (activities)
            {
                var screen = Screen;
                if (screen == null)
                {
                    return "";
                }
                var dialog = screen.dialog;
                var text = new StringBuilder();
                text.AppendLine("== " + Resources.Text(screen.GetType().GetCustomAttribute<ActivityAttribute>().Label) + " ==");
                Draw(screen.content, text, dialog == null ? new List<Button>() : null);
                if (dialog != null)
                {
                    text.AppendLine("-- " + dialog.title + " --");
                    if (dialog.message != null)
                    {
                        text.AppendLine(dialog.message);
                    }
                    for (int k = 0; k < dialog.buttons.Count; k++)
                    {
                        text.AppendLine(k + 1 + ") " + dialog.buttons[k].Text);
                    }
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// Writes a view and its children; the buttons are numbered and listed unless a dialog covers them.
        /// </summary>
        private static void Draw(View view, StringBuilder text, List<Button> buttons)
        {
            if (view is Button button)
            {
                buttons?.Add(button);
                text.AppendLine((buttons == null ? "-" : buttons.Count + ")") + " " + button.Text);
            }
            else if (view is TextView textView)
            {
                text.AppendLine(textView.Text);
            }
            else if (view is ProgressBar bar)
            {
                text.AppendLine("[" + new string('#', bar.Progress / 5).PadRight(20) + "] " + bar.Progress + " %");
            }
            for (int k = 0; view is ViewGroup group && k < group.ChildCount; k++)
            {
                Draw(group.GetChildAt(k), text, buttons);
            }
        }

        /// <summary>
        /// Runs the app in the terminal until the input ends or the app leaves the screen.
        /// </summary>
        public static void Main()
        {
            Console.WriteLine("A number taps that button, b is Back, h is Home, r turns the phone.");
            Start();
            Console.Write(Render());
            string line;
            while (Running && (line = Console.ReadLine()) != null)
            {
                Input(line.Trim());
                if (line.Trim() == "h")
                {
                    Console.WriteLine("Home screen: Enter returns to the app.");
                    if (Console.ReadLine() == null)
                    {
                        break;
                    }
                }
                if (Running)
                {
                    Console.Write(Render());
                }
            }
        }
    }
}
