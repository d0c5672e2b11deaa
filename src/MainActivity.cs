/*
 * Opens the quiz as its launcher screen: it lists one button per group node of the shared XML
 * document and, when one is tapped, copies that group's key and its three question texts into the
 * static fields of RessourceApplication, clears the score and the history of asked questions, and
 * hands over to HomeActivity. The question count is zeroed on every creation, and the result
 * screens read a zero count as no series running. Back sends the whole task to the background, and
 * a separate button opens an about dialog.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Linq;
using System.Xml;

namespace BaseQuizz
{
	[Activity (Label = "@string/app_name", MainLauncher = true, NoHistory = true, ClearTaskOnLaunch = true)]
	public class MainActivity : Activity
	{    
        /// <summary>
        /// Called when [back pressed].
        /// </summary>
        public override void OnBackPressed()
        {
            // Moves the task to the background instead of finishing this activity or starting
            // another one.
            MoveTaskToBack(true);
        }

        /// <summary>
        /// OnCreate override for this Activity
        /// </summary>
        /// <param name="bundle">Bundle.</param>
		protected override void OnCreate (Bundle bundle)
		{            
            base.OnCreate(bundle);

            // SuccessActivity, FailureActivity and EndActivity test for zero when they are created
            // and, on zero, return to this screen, so none of them can show stale results after
            // the user comes back here.
            RessourceApplication.questionNumber = 0;

            // Set our view from the "Main" layout resource
            this.SetContentView (Resource.Layout.Main);
            	    
			// Pour chaque serie de la liste, on les créé dynamiquement dans la vue
            var series = FindViewById<LinearLayout>(Resource.Id.listSeries);
            
            // Each group node becomes one button: its title attribute is the label, and its key
            // attribute selects the series when the button is tapped.
            foreach(XmlNode node in RessourceApplication.xmlDoc.SelectNodes("/values/group"))
            {                
                var serieBouton = new Button(Application.Context);
                serieBouton.Text = node.Attributes.GetNamedItem("title").Value;
                serieBouton.SetBackgroundDrawable (Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.button));

                serieBouton.Click += delegate (object sender, EventArgs ea) 
                    {
                        // On colore le bouton correspondant à la série sélectionnée
                        ((Button)sender).SetTextColor (Android.Graphics.Color.Black);           
                        // The handler captures this iteration's node, so each button passes its
                        // own group's key.
                        ResetQuestion(node.Attributes.GetNamedItem("key").Value);
                    };

                var series_param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                series_param.TopMargin = 4;

                serieBouton.LayoutParameters = series_param;

                series.AddView (serieBouton, series_param);
            }


            Button apropos = FindViewById<Button>(Resource.Id.apropos);
            apropos.Click += new EventHandler (this.Credit);
		}

        /// <summary>
        /// Initialise le model
        /// </summary>
        /// <param name="selectedGroup">Selected group.</param>
        private void ResetQuestion(string selectedGroup)
        {
            RessourceApplication.current_group = selectedGroup;

            // The group is looked up again by its key; its question, question_good and
            // question_bad attributes become the texts that HomeActivity, SuccessActivity and
            // FailureActivity display.
            XmlNode xmlNode =  RessourceApplication.xmlDoc.SelectSingleNode("/values/group[@key='" + RessourceApplication.current_group + "']");

            RessourceApplication.current_question = xmlNode.Attributes.GetNamedItem("question").Value;
            RessourceApplication.current_question_good = xmlNode.Attributes.GetNamedItem("question_good").Value;
            RessourceApplication.current_question_bad = xmlNode.Attributes.GetNamedItem("question_bad").Value;

            // HomeActivity increments the count when it launches a question, so the first question
            // becomes number 1.
            RessourceApplication.questionNumber = 0;
            RessourceApplication.good = 0;
            // Setting null makes the lastAnswer getter build a fresh empty list on its next read,
            // so the duplicate check in HomeActivity starts empty for the new series.
            RessourceApplication.lastAnswer = null;

            // On démarre l'activity correspondant aux réponses
            this.StartActivity(new Intent(this, typeof(HomeActivity)));
            this.Finish();
        }

        /// <summary>
        /// Affiche le crédit
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="ea">Ea.</param>
        private void Credit (Object sender, EventArgs ea)
        {
            var dialog = new AlertDialog.Builder(this);
            var alertDialog = dialog.Create();
            alertDialog.SetTitle(Android.App.Application.Context.Resources.GetString(Resource.String.button_about));
            alertDialog.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            alertDialog.SetMessage(Android.App.Application.Context.Resources.GetString(Resource.String.credit));
            alertDialog.Show();
        }
	}
}
