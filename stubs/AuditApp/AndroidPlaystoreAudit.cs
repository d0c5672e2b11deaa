// Replaces the AuditApp rating-prompt component (namespace AuditApp.Android): the prompt, through the platform.
using Android.App;
using Android.Content;
using AuditApp.Common;

namespace AuditApp.Android
{
    /// <summary>
    /// Asks the user to rate the app on its store page, once the audit's rule allows it.
    /// </summary>
    public class AndroidPlaystoreAudit : Audit
    {
        /// <summary>
        /// The audit of the app.
        /// </summary>
        public static AndroidPlaystoreAudit Instance { get; } = new AndroidPlaystoreAudit();

        /// <summary>
        /// Counts a use of the app and, when due, shows the prompt on the activity.
        /// </summary>
        public void Run(Activity activity)
        {
            if (!CountUse())
            {
                return;
            }
            var builder = new AlertDialog.Builder(activity);
            builder.SetPositiveButton(ReviewAppStoreButtonText, (sender, e) =>
            {
                Done();
                activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + activity.PackageName)));
            });
            builder.SetNeutralButton(RemindLaterButtonText, (sender, e) => RemindLater());
            builder.SetNegativeButton(DontRemindButtonText, (sender, e) => Done());
            var dialog = builder.Create();
            dialog.SetTitle(PromptTitle);
            dialog.Show();
        }
    }
}
