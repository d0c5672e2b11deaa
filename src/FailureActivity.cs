using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace BaseQuizz
{
	[Activity (Label = "@string/title_bad", Icon = "@drawable/icon", NoHistory = true, ClearTaskOnLaunch = true)]
	public class FailureActivity : Activity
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
        /// Initialization management of the Failure Activity
        /// This handles which labels and values to display
        /// </summary>
        /// <param name="bundle">Bundle.</param>
		protected override void OnCreate (Bundle bundle)
		{    
            base.OnCreate(bundle);

            // Reached with no question played (for example after the process was restarted), so
            // there is no answer to show; control goes back to the series list.
            if (RessourceApplication.questionNumber == 0) { OnBackPressed(); return; }

            // Set our view from the "Failure" layout resource
            this.SetContentView (Resource.Layout.Failure);    

            // Recuperation des contrôles à mettre à jour
            var text_bad = FindViewById<TextView>(Resource.Id.titreBad);
            // Shows the correct answer, not the one the player picked.
            var text_font_good = FindViewById<TextView>(Resource.Id.appelationFailure);

            // Mise à jour des contrôles
            text_bad.Text = string.Format(RessourceApplication.current_question_bad, RessourceApplication.region);
            text_font_good.Text = RessourceApplication.answer;

            var nextQuestionButton = FindViewById<Button>(Resource.Id.nextAnswerBad);
            nextQuestionButton.Click += new EventHandler (this.EndQuestion);

            // Set by HomeActivity when the progress bar reached 100 without a tap, so the title
            // explains the question timed out rather than was answered wrongly.
            if (RessourceApplication.timer_end == true)
            {
                var title = FindViewById<TextView>(Resource.Id.title);
                title.Text = Android.App.Application.Context.Resources.GetString(Resource.String.title_timer);
            }
		}

        /// <summary>
        /// Leave the activity and go to End or Home activty
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="ea">Ea.</param>
        private void EndQuestion (Object sender, EventArgs ea)
        {
            // On colore le bouton correspondant à la série sélectionnée
            ((Button)sender).SetTextColor (Android.Graphics.Color.Black);        

            // The counter is incremented when a question starts, so equality with seriesLength means
            // the tenth question has just been answered.
            if (RessourceApplication.questionNumber == RessourceApplication.seriesLength)
            {
                this.StartActivity(new Intent(this, typeof(EndActivity)));
                this.Finish();
            }
            else
            {
                // HomeActivity increments the counter itself in OnCreate, so it must not be
                // changed here.
                this.StartActivity(new Intent(this, typeof(HomeActivity)));
                this.Finish();
            }
        }
	}
}
