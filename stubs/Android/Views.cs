// Stand-in for the Android platform (Mono.Android, namespaces Android.Views, Android.Widget, Android.Graphics*):
// only what the app calls. Views hold their state; the device stand-in draws them as text.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Views
{
    /// <summary>
    /// A view, tapped through its Click event.
    /// </summary>
    public class View
    {
        public View(Context context)
        {
        }

        public int Id { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        /// <summary>
        /// Taps the view.
        /// </summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetBackgroundDrawable(Drawable d)
        {
        }
    }

    /// <summary>
    /// A view holding other views, in order.
    /// </summary>
    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index)
        {
            return children[index];
        }

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            children.Add(child);
        }

        /// <summary>
        /// Size of a view in its parent.
        /// </summary>
        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public int Width;
            public int Height;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }
        }
    }
}

namespace Android.Widget
{
    /// <summary>
    /// Views stacked one under the other.
    /// </summary>
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// Size and top margin of a view in a LinearLayout.
        /// </summary>
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public int TopMargin;

            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    /// <summary>
    /// A text.
    /// </summary>
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; } = "";

        public void SetTextColor(Color color)
        {
        }
    }

    /// <summary>
    /// A button, showing its text.
    /// </summary>
    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// A bar filled from 0 to 100.
    /// </summary>
    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public int Progress { get; set; }
    }
}

namespace Android.Graphics
{
    /// <summary>
    /// A text colour; the terminal shows none.
    /// </summary>
    public struct Color
    {
        public static Color Black => new Color();
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// An image from the app's drawables.
    /// </summary>
    public class Drawable
    {
    }
}
