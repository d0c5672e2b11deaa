// Stand-in for the Android platform (Mono.Android, namespace Android.App): only what the app calls.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Declares an activity: its title, and whether the launcher starts it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool ClearTaskOnLaunch { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    /// <summary>
    /// The application; the device sets its context when the app starts.
    /// </summary>
    public class Application : Context
    {
        /// <summary>
        /// Context of the running application.
        /// </summary>
        public static Context Context { get; set; }
    }

    /// <summary>
    /// A screen: its inflated layout and the dialog open on it.
    /// </summary>
    public class Activity : Context
    {
        /// <summary>
        /// Root of the layout set by SetContentView.
        /// </summary>
        internal View content;

        /// <summary>
        /// Dialog shown on this screen, until a button or Back closes it.
        /// </summary>
        internal AlertDialog dialog;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnUserLeaveHint()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>
        /// Runs OnCreate, as the platform does when the activity starts, with the state saved by the one it replaces.
        /// </summary>
        internal void Create(Bundle savedInstanceState = null)
        {
            OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Tells the activity that the user leaves it with Home.
        /// </summary>
        internal void LeaveHint()
        {
            OnUserLeaveHint();
        }

        /// <summary>
        /// Removes the activity from the screens.
        /// </summary>
        public void Finish()
        {
            Device.Close(this);
        }

        /// <summary>
        /// Sends the app to the background, which ends the device's run.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            Device.InBackground = true;
            return true;
        }

        /// <summary>
        /// Inflates Resources/layout/NAME.axml, NAME being the field of Resource.Layout that holds the id.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            var name = Resources.Name("Layout", layoutResID);
            content = Inflate(XElement.Load(Resources.File("Resources", "layout", name + ".axml")));
        }

        /// <summary>
        /// Makes the view of one layout element and of its children.
        /// </summary>
        private View Inflate(XElement element)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var view = (View)Activator.CreateInstance(Type.GetType("Android.Widget." + element.Name.LocalName, true), this);
            var id = (string)element.Attribute(android + "id");
            if (id != null)
            {
                view.Id = Resources.Id("Id", id.Substring(id.IndexOf('/') + 1));
            }
            var text = (string)element.Attribute(android + "text");
            if (text != null)
            {
                ((TextView)view).Text = Resources.Text(text);
            }
            foreach (var child in element.Elements())
            {
                var childView = Inflate(child);
                ((ViewGroup)view).AddView(childView, childView.LayoutParameters);
            }
            return view;
        }

        /// <summary>
        /// The view with this id in the layout.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            return (T)Find(content, id);
        }

        private static View Find(View view, int id)
        {
            if (view.Id == id)
            {
                return view;
            }
            for (int k = 0; view is ViewGroup group && k < group.ChildCount; k++)
            {
                var found = Find(group.GetChildAt(k), id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A dialog with a title, a message and up to three buttons.
    /// </summary>
    public class AlertDialog
    {
        private readonly Context context;
        internal string title;
        internal string message;
        internal readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();

        private AlertDialog(Context context)
        {
            this.context = context;
        }

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetMessage(string message)
        {
            this.message = message;
        }

        public void SetIcon(int iconId)
        {
        }

        /// <summary>
        /// Opens the dialog on the activity that built it.
        /// </summary>
        public void Show()
        {
            ((Activity)context).dialog = this;
        }

        /// <summary>
        /// Builds a dialog; its buttons are listed in the order they are set.
        /// </summary>
        public class Builder
        {
            private readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return AddButton(text, handler);
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return AddButton(text, handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return AddButton(text, handler);
            }

            private Builder AddButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.Add((text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                return dialog;
            }
        }
    }
}
