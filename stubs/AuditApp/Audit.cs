// Replaces the AuditApp rating-prompt component (namespace AuditApp.Common): its settings and its rule, which do
// not depend on Android. The counts live for the app's run: the platform stand-in has no preferences store.
using System;

namespace AuditApp.Common
{
    /// <summary>
    /// When to ask the user to rate the app, counted over the uses of the app.
    /// </summary>
    public abstract class Audit
    {
        private int uses;
        private DateTime? firstUse;
        private DateTime remindAfter;
        private bool done;

        /// <summary>
        /// Time since the first use before the prompt may show.
        /// </summary>
        public TimeSpan TimeUntilPrompt { get; set; }

        /// <summary>
        /// Uses counted before the prompt may show.
        /// </summary>
        public int UsesUntilPrompt { get; set; }

        public string PromptTitle { get; set; }

        public string ReviewAppStoreButtonText { get; set; }

        public string RemindLaterButtonText { get; set; }

        public string DontRemindButtonText { get; set; }

        /// <summary>
        /// Time without a prompt after the user chose to be reminded later.
        /// </summary>
        public TimeSpan RemindLaterTimeToWait { get; set; }

        /// <summary>
        /// Counts one use, the first one recording its time, and tells whether the prompt is due.
        /// </summary>
        protected bool CountUse()
        {
            var now = DateTime.UtcNow;
            uses++;
            firstUse = firstUse ?? now;
            return !done && uses >= UsesUntilPrompt && now - firstUse >= TimeUntilPrompt && now >= remindAfter;
        }

        /// <summary>
        /// The user reviewed the app, or never wants the prompt: it shows no more.
        /// </summary>
        protected void Done()
        {
            done = true;
        }

        /// <summary>
        /// The user wants the prompt later: none before RemindLaterTimeToWait has passed.
        /// </summary>
        protected void RemindLater()
        {
            remindAfter = DateTime.UtcNow + RemindLaterTimeToWait;
        }
    }
}
