using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using Android.Content.PM;

namespace BaseQuizz
{
	/// <summary>
	/// Classe de l'activity de reussite d'une question
	/// </summary>
	[Activity (Label = "@string/title_good", Icon = "@drawable/icon", NoHistory = true, ClearTaskOnLaunch = true)]
	public class SuccessActivity : Activity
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
        /// Initialization management of the Success Activity
        /// This handles which labels and values to display
        /// </summary>
        /// <param name="bundle">Bundle.</param>
		protected override void OnCreate (Bundle bundle)
		{
            base.OnCreate (bundle);

            // No question has started, so there is nothing to score; this avoids counting a good
            // answer outside a series.
            if (RessourceApplication.questionNumber == 0) { OnBackPressed(); return; }

            // Set our view from the "Success" layout resource
            this.SetContentView (Resource.Layout.Success);

            var text_good = FindViewById<TextView>(Resource.Id.titreGood);
            var text_font_good = FindViewById<TextView>(Resource.Id.appelationSuccess);

            text_good.Text = string.Format(RessourceApplication.current_question_good, RessourceApplication.region);
            text_font_good.Text = RessourceApplication.answer;
            // Counted at the first creation only: a recreation (rotation) hands in its saved state.
            if (bundle == null) { RessourceApplication.good++; }

            var nextQuestionButton = FindViewById<Button>(Resource.Id.nextAnswerGood);
            nextQuestionButton.Click += new EventHandler (this.EndQuestion);
		}

        /// <summary>
        /// Leave the activity to the Home actvity or End activity
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="ea">Ea.</param>
        private void EndQuestion (Object sender, EventArgs ea)
        {
            // On colore le bouton correspondant à la série sélectionnée
            ((Button)sender).SetTextColor (Android.Graphics.Color.Black);        

            // Same end test as FailureActivity: questionNumber reaches seriesLength only after the last
            // question has been launched.
            if (RessourceApplication.questionNumber == RessourceApplication.seriesLength)
            {
                this.StartActivity(new Intent(this, typeof(EndActivity)));
                this.Finish();
            }
            else
            {
                this.StartActivity(new Intent(this, typeof(HomeActivity)));
                this.Finish();
            }
        }
	}
}
