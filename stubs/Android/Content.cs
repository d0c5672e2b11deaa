// Stand-in for the Android platform (Mono.Android, namespaces Android.Content*): only what the app calls.
// It reads the app's real files, copied beside the program: Resources/, Assets/ and Properties/AndroidManifest.xml.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Content
{
    /// <summary>
    /// What the app reaches through a context: its resources, its assets, its package, other activities.
    /// </summary>
    public class Context
    {
        private static readonly Resources resources = new Resources();

        public Resources Resources => resources;

        public AssetManager Assets => new AssetManager();

        /// <summary>
        /// The package named in the app's manifest.
        /// </summary>
        public string PackageName => (string)XDocument.Load(Resources.File("Properties", "AndroidManifest.xml")).Root.Attribute("package");

        /// <summary>
        /// Starts the activity, or opens the address, that the intent names.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            Device.Launch(intent);
        }
    }

    /// <summary>
    /// Names an activity to start, or an address to view.
    /// </summary>
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        internal readonly Type type;
        internal readonly Android.Net.Uri data;

        public Intent(Context packageContext, Type type)
        {
            this.type = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            data = uri;
        }
    }

    /// <summary>
    /// Sent by a tapped dialog button.
    /// </summary>
    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.PM
{
    /// <summary>
    /// Configuration changes an activity handles itself.
    /// </summary>
    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 16,
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenSize = 1024
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The device's configuration.
    /// </summary>
    public class Configuration
    {
    }

    /// <summary>
    /// The app's resources: ids are the fields of the app's generated Resource class, the names are its files.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Thrown for a resource the app does not ship.
        /// </summary>
        public class NotFoundException : Exception
        {
            public NotFoundException(string name) : base(name)
            {
            }
        }

        /// <summary>
        /// The string of that id in Resources/values/Strings.xml.
        /// </summary>
        public string GetString(int id)
        {
            return Text("@string/" + Name("String", id));
        }

        /// <summary>
        /// The drawable of that id, from its file in Resources/drawable.
        /// </summary>
        public Drawable GetDrawable(int id)
        {
            var name = Name("Drawable", id);
            if (Directory.GetFiles(File("Resources", "drawable"), name + ".*").Length == 0)
            {
                throw new NotFoundException("drawable/" + name);
            }
            return new Drawable();
        }

        /// <summary>
        /// Resolves a "@string/NAME" reference; any other value is literal text.
        /// </summary>
        internal static string Text(string value)
        {
            if (!value.StartsWith("@string/"))
            {
                return value;
            }
            var name = value.Substring(8);
            var found = XDocument.Load(File("Resources", "values", "Strings.xml")).Root.Elements("string").FirstOrDefault(s => (string)s.Attribute("name") == name);
            return found?.Value ?? throw new NotFoundException("string/" + name);
        }

        /// <summary>
        /// Name of the field of Resource.KIND that holds this id.
        /// </summary>
        internal static string Name(string kind, int id)
        {
            return Kind(kind).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name ?? throw new NotFoundException(kind + " 0x" + id.ToString("x"));
        }

        /// <summary>
        /// Id held by the field NAME of Resource.KIND.
        /// </summary>
        internal static int Id(string kind, string name)
        {
            return (int)(Kind(kind).GetField(name)?.GetValue(null) ?? throw new NotFoundException(kind + "/" + name));
        }

        private static Type Kind(string kind)
        {
            return typeof(Resources).Assembly.GetTypes().Single(t => t.Name == kind && t.DeclaringType?.Name == "Resource" && t.DeclaringType != typeof(global::Android.Resource));
        }

        /// <summary>
        /// Path of a file copied beside the program.
        /// </summary>
        internal static string File(params string[] path)
        {
            return Path.Combine(AppContext.BaseDirectory, Path.Combine(path));
        }
    }

    /// <summary>
    /// The files of the app's Assets folder.
    /// </summary>
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return System.IO.File.OpenRead(Resources.File("Assets", fileName));
        }
    }
}
