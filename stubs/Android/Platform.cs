// Stand-in for the Android platform (Mono.Android, namespaces Android, Android.OS, Android.Net, Android.Runtime):
// only what the app calls.
namespace Android
{
    /// <summary>
    /// The platform's own resources.
    /// </summary>
    public class Resource
    {
        public class Drawable
        {
            public const int IcDialogInfo = 17301659;
        }
    }
}

namespace Android.OS
{
    /// <summary>
    /// Saved state handed to OnCreate; the device stand-in saves none.
    /// </summary>
    public class Bundle
    {
    }
}

namespace Android.Net
{
    /// <summary>
    /// An address.
    /// </summary>
    public class Uri
    {
        private readonly string text;

        private Uri(string text)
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

namespace Android.Runtime
{
    /// <summary>
    /// Updates the ids of libraries' resources; the app uses no library with resources.
    /// </summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
