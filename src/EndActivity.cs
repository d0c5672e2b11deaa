using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics.Drawables;

using AuditApp.Common;
using AuditApp.Android;

namespace BaseQuizz
{
	/// <summary>
	/// NoHistory keeps this screen out of the back stack, so leaving it always goes through
	/// MainActivity, which resets the counters.
	/// </summary>
	[Activity (Label = "@string/title_end", Icon = "@drawable/icon", NoHistory = true, ClearTaskOnLaunch = true)]
	public class EndActivity : Activity
	{
        /// <summary>
        /// Processes backward navigation
        /// </summary>
        public override void OnBackPressed()
        {
            this.StartActivity(new Intent(this, typeof(MainActivity)));
            this.Finish();
        }

        /// <summary>
        /// Initialization management of the End Activity
        /// This handles which labels and values to display
        /// </summary>
        /// <param name="bundle">Bundle.</param>
		protected override void OnCreate (Bundle bundle)
		{    
            base.OnCreate(bundle);

            // A zero question count means no series is running (MainActivity sets it to 0), so the
            // screen bails out.
            if (RessourceApplication.questionNumber == 0) { OnBackPressed(); return; }

            // Set our view from the "End" layout resource
            this.SetContentView (Resource.Layout.End);    

            // Affichage du résultat
            var text_end = FindViewById<TextView>(Resource.Id.statistiques);
            // Score as a percentage of the fixed series length: 7 good answers out of 10 gives (7
            // / 10.0) * 100 = 70. The cast to double avoids integer division, which would give 0
            // for any score below 10.
            text_end.Text = string.Format(Android.App.Application.Context.Resources.GetString(Resource.String.format_end), (RessourceApplication.good / (double)RessourceApplication.seriesLength)*100);

            var home = FindViewById<Button>(Resource.Id.retour);
            home.Click += new EventHandler (this.ReturnHome);

            // Configure AuditApp component
            AndroidPlaystoreAudit.Instance.TimeUntilPrompt = new TimeSpan (0, 0, 10); 
            // The rating prompt needs both conditions set above and below: at least 10 seconds
            // since install and two uses before it appears; "Plus tard" delays it by one hour.
            AndroidPlaystoreAudit.Instance.UsesUntilPrompt = 2;
            AndroidPlaystoreAudit.Instance.PromptTitle = "Cette application vous a plut ? N'hésitez pas à la noter !";  
            AndroidPlaystoreAudit.Instance.ReviewAppStoreButtonText = "Maintenant";
            AndroidPlaystoreAudit.Instance.RemindLaterButtonText= "Plus tard";
            AndroidPlaystoreAudit.Instance.DontRemindButtonText = "Jamais";
            AndroidPlaystoreAudit.Instance.RemindLaterTimeToWait = new TimeSpan(1, 0, 0);

            // Run our instance
            AndroidPlaystoreAudit.Instance.Run (this);
		}

        /// <summary>
        /// Return to main activity.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="ea">Ea.</param>
        private void ReturnHome (Object sender, EventArgs ea)
        {
            // On colore le bouton correspondant à la série sélectionnée
            ((Button)sender).SetTextColor (Android.Graphics.Color.Black);        

            // Returning home goes through MainActivity so the next series starts from a fresh
            // count.
            this.StartActivity(new Intent(this, typeof(MainActivity)));
            this.Finish();
        }
	}
}
