using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace BaseQuizz
{
	/// <summary>
	/// Classe parente à l'activité, gérant l'affichage de boutons
	/// de manière dynamique
	/// </summary>
	[Activity (Label = "@string/title_during", Icon = "@drawable/icon", NoHistory = true, ClearTaskOnLaunch = true, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class HomeActivity : Activity
	{
        /// <summary>
        /// Becomes true once an answer (or the timeout) has moved on; until then, leaving the app
        /// stops the countdown.
        /// </summary>
        private bool okToLeave = false;

        public List<Button> answersList;

        /// <summary>
        /// Bouton portant la bonne réponse
        /// </summary>
        private Button goodAnswer;

        /// <summary>
        /// Manage the leaving of the activity
        /// </summary>
        protected override void OnUserLeaveHint()
        {
            if (!okToLeave)
            {
                // Stops the countdown when the user switches away mid-question, so the timeout
                // cannot fire in the background.
                lock (_timerLock)
                {
                    _timerStopped = true;
                    if (_timer != null) { _timer.Dispose(); }
                }
            }
            base.OnUserLeaveHint();
        }

        /// <summary>
        /// Manage the back to previous activity
        /// It disable the timer if not started yet
        /// </summary>
        public override void OnBackPressed()
        {
            lock (_timerLock)
            {
                _timerStopped = true;
                if (_timer != null)  { _timer.Dispose(); }
            }

            this.StartActivity(new Intent(this, typeof(MainActivity)));
            this.Finish();
        }

        /// <summary>
        /// Règle le timer utilisé dans l'activité
        /// </summary>
        private System.Threading.Timer _timer;

        /// <summary>
        /// Set when the countdown is stopped, so that a tick still running makes no new timer
        /// </summary>
        private volatile bool _timerStopped;

        /// <summary>
        /// Guards the stop of the countdown against a tick making the next timer
        /// </summary>
        private readonly object _timerLock = new object();

		/// <summary>
		/// Créé l'activité
		/// </summary>
		/// <param name="bundle">Bundle.</param>
		protected override void OnCreate (Bundle bundle)
		{
            base.OnCreate(bundle);

            // Set our view from the "Home" layout resource
            this.SetContentView (Resource.Layout.Home);

            // Ici on nettoie le timer afin de ne pas avoir plusieurs timers
            if (_timer == null) { LaunchQuestion(); }
        }

		/// <summary>
		/// Keyboard and orientation changes are declared in ConfigurationChanges, so they arrive here
		/// instead of recreating the activity and restarting the question.
		/// </summary>
		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
            // Nothing to do
			base.OnConfigurationChanged (newConfig);
		}

        /// <summary>
        /// I have to manage one 150 milliseconds timer (15 sec max)
        /// </summary>
        private void LaunchTimer(int s = 0) {
            // A tick still running once the countdown is stopped neither moves the bar nor
            // times out.
            if (_timerStopped) { return; }

            // Gestion de la bar de progression
            ProgressBar progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            // Progress goes from 0 to 100 in steps of one per tick: 100 ticks × 150 ms = 15 s.
            progressBar.Progress = s;

            // On libère les ressources
            if (_timer != null)
            {
                // Each tick replaces the previous timer, so only one is ever live.
                _timer.Dispose();
            }

            // Si le timer a atteint 15s
            if (s == 100)
            {
                // On lance la question
                RessourceApplication.timer_end = true;
                // A null sender marks a timeout; WrongAnswerDelegate skips recolouring a button in
                // that case.
                WrongAnswerDelegate(null, null);
            }
            else
            {
                // On lance un timer fréquent pour augmenter la barre de progression
                // durant les 15 sec, sauf si le compte à rebours vient d'être arrêté
                lock (_timerLock)
                {
                    if (!_timerStopped) { _timer = new System.Threading.Timer((o) => { LaunchTimer(s + 1);}, null, 150, 150); }
                }
            }
        }

        /// <summary>
        /// Lance le processus de lancement d'une question
        /// </summary>
        private void LaunchQuestion()
        {
            // Cleared for each new question so a previous timeout does not mark this one as timed
            // out.
            RessourceApplication.timer_end = false;

            // Gestion de l'avancement dans les questions
            RessourceApplication.questionNumber++;

            // Mise à jour du numeo de question courant
            var avancement = FindViewById<TextView>(Resource.Id.avancement);
            avancement.Text = string.Format(Android.App.Application.Context.Resources.GetString(Resource.String.format_count), RessourceApplication.questionNumber, RessourceApplication.seriesLength); 

            // Nom de la région et Titre de l'activité, le titre influence le nom de la région
            var title = FindViewById<TextView>(Resource.Id.titre);
            title.Text = RessourceApplication.current_question;

            this.answersList = new List<Button>();
            answersList.Add(FindViewById<Button>(Resource.Id.answer1));
            answersList.Add(FindViewById<Button>(Resource.Id.answer2));
            answersList.Add(FindViewById<Button>(Resource.Id.answer3));
            answersList.Add(FindViewById<Button>(Resource.Id.answer4));
 
            var regions = new List<string>();
            var answers = new List<Tuple<string, string>>();

            // On sattisfait la contrainte sur la question / Pour le tuple, on doit le verifier pour éviter les doublons
            foreach (XmlNode node in RessourceApplication.xmlDoc.SelectNodes("/values/group[@key='" + RessourceApplication.current_group + "']/string"))
            {
                // Every string node must carry a "name" attribute, otherwise this throws.
                string  regionName = node.Attributes.GetNamedItem("name").Value;
                if (!regions.Contains(regionName))
                {
                    regions.Add(regionName);
                }

                answers.Add(new Tuple<string, string>(regionName,node.InnerText));
            }
            
            var appelation = FindViewById<TextView>(Resource.Id.appelation);
			appelation.Text = GetRandomRegion(regions);
            RessourceApplication.region = appelation.Text;  

            var randomButton = new List<Button>();
            randomButton.AddRange(answersList);

            // Picks which of the four buttons holds the right answer; Next(0,4) returns 0 to 3.
            this.goodAnswer = randomButton[RessourceApplication.rdmAnswer.Next(0,4)];
            randomButton.Remove(goodAnswer);
     
            goodAnswer.Text = GetRandomAnswer(appelation.Text, answers, true);
            RessourceApplication.answer = goodAnswer.Text;
            goodAnswer.Click += new EventHandler (this.GoodAnswerDelegate);
            
            foreach (Button button in randomButton)
            {
                string currentAnswer = GetRandomAnswer(appelation.Text, answers, false);
                // Draws again until the wrong answer differs from the good one and from labels
                // already on the other buttons. Buttons not yet filled still show their layout
                // text. This never ends if fewer than three distinct wrong answers exist outside
                // the chosen group.
                while (randomButton.Count(b => b.Text == currentAnswer) > 0 || goodAnswer.Text == currentAnswer)
                {
                    currentAnswer = GetRandomAnswer(appelation.Text, answers, false);
                }
                
                button.Text = currentAnswer;
                button.Click += new EventHandler (this.WrongAnswerDelegate);
            }

            // Add an avoid duplicate
            if (RessourceApplication.lastAnswer.Contains(appelation.Text + "|" + goodAnswer.Text))
            {
                // On retire les gestionnaires posés pour cette question
                goodAnswer.Click -= this.GoodAnswerDelegate;
                // Handlers are removed before retrying because the retry attaches new ones to the
                // same buttons.
                foreach (Button button in randomButton) { button.Click -= this.WrongAnswerDelegate; }

                // On force la remonté de l'index
                RessourceApplication.questionNumber--;

                // On relance la question
                this.LaunchQuestion();
                // The counter is decremented before the retry so the recursive call increments it
                // back to the same question number. If every pair has already been asked, the
                // recursion never stops.
                return;
            }

            RessourceApplication.lastAnswer.Add(appelation.Text + "|" + goodAnswer.Text);

            // On lance le timer
            LaunchTimer(0);
        }

        /// <summary>
        /// Delegue la gestion de choix d'une bonne réponse
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="ea">Ea.</param>
        private void GoodAnswerDelegate(object sender, EventArgs ea)
        {            
            // On colore le bouton correspondant à la série sélectionnée
            ((Button)sender).SetTextColor (Android.Graphics.Color.Black);        

            okToLeave = true;

            // On arrete le timer
            lock (_timerLock)
            {
                _timerStopped = true;
                if (_timer != null)
                {
                     _timer.Dispose();
                }
            }

			// On démarre l'activity correspondant aux réponses
			this.StartActivity(new Intent(this, typeof(SuccessActivity)));
			this.Finish();
        }

        /// <summary>
        /// Delegue la gestion de choix d'une mauvaise réponse
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="ea">Ea.</param>
        private void WrongAnswerDelegate(object sender, EventArgs ea)
        {
            if (sender != null) 
            {
                // On colore le bouton correspondant à la série sélectionnée
                ((Button)sender).SetTextColor (Android.Graphics.Color.Black);        
            }

            okToLeave = true;

            // On arrete le timer
            lock (_timerLock)
            {
                _timerStopped = true;
                if (_timer != null)
                {
                    _timer.Dispose();
                }
            }

            // On démarre l'activity correspondant aux réponses
            this.StartActivity(new Intent(this, typeof(FailureActivity)));
            this.Finish();
        }

        /// <summary>
        /// Retourne une chaine de caractère de façon aléatoire parmi celles en paramètre
        /// </summary>
        /// <returns>The random.</returns>
        /// <param name="regions">List to take.</param>
        private string GetRandomRegion(List<string> regions)
        {
            // Throws if the group has no strings, since Next(0, 0) returns 0 and the list is
            // empty.
            return regions[RessourceApplication.rdmRegion.Next(0, regions.Count)];
        }
        
        /// <summary>
        /// Retourne une chaine de caractère de façon aléatoire parmi celles en paramètre
        /// </summary>
        /// <returns>The random.</returns>
        /// <param name="answers">List to take.</param>
        private string GetRandomAnswer(string region, List<Tuple<string,string>> answers, bool isGood)
        {
            var randomAnswers = new List<string>();
            foreach (var answer in answers)
            {
                if ((isGood == true && answer.Item1 == region) || 
                        (isGood == false && answer.Item1 != region))
                {
                    randomAnswers.Add(answer.Item2);
                }
            }
            // Next's upper bound is exclusive, so every index is valid; an empty candidate list
            // throws.
            return randomAnswers[RessourceApplication.rdmAnswerWrong.Next(0, randomAnswers.Count)];
        }
	}
}
