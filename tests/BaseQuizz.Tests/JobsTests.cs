/*
 * Each test restarts the app with Device.Start, which clears the activity list and launches the
 * MainLauncher activity. It then sends typed lines through Device.Input and checks the text of
 * Device.Render, split into lines. With no dialog open, screen buttons render as "N) text", so Tap
 * finds the line ending in ") text" and sends N. WaitFor polls for changes made on the countdown's
 * thread. PlaySeries chains taps through a whole series. Static fields of RessourceApplication,
 * such as good, carry over from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Android.App;
using Android.Content;
using Android.Widget;
using AuditApp.Android;
using BaseQuizz;
using Xunit;

namespace BaseQuizz.Tests
{
    /// <summary>
    /// The app's jobs, driven through the device stand-in as a user would: tap, then read the screen on top.
    /// The app keeps static state, so these tests share one class and run one at a time.
    /// </summary>
    public class JobsTests
    {
        private const string PromptTitle = "-- Cette application vous a plut ? N'hésitez pas à la noter ! --";

        private static string[] Lines()
        {
            // RemoveEmptyEntries drops blank lines, including the one after Render's final
            // newline, so indices such as Lines()[1] count only lines with text.
            return Device.Render().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Taps the button showing this text.
        /// </summary>
        private static void Tap(string text)
        {
            // For "3) Les vins", Split(')')[0] gives "3", which Input parses as the button's
            // number. While a dialog is open, screen buttons render as "- text" and only dialog
            // buttons can match. First throws when no line matches.
            Device.Input(Lines().First(l => l.EndsWith(") " + text)).Split(')')[0]);
        }

        private static void WaitFor(Func<bool> condition)
        {
            // The assertion fails the test once sixty seconds have passed instead of looping
            // forever; the condition is checked every 50 ms.
            var end = DateTime.UtcNow.AddSeconds(60);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Plays the first series to its end screen, tapping the first answer each time.
        /// </summary>
        private static void PlaySeries()
        {
            // The first "1" taps the list's first group. Each question then takes one tap for the
            // first answer and one for Suivant, the only button on either result screen.
            Device.Input("1");
            for (int question = 0; question < RessourceApplication.seriesLength; question++)
            {
                Device.Input("1");
                Device.Input("1");
            }
            Assert.IsType<EndActivity>(Device.Screen);
        }

        [Fact]
        public void SeriesListShowsEachGroupAndTheCredit()
        {
            Device.Start();
            var titles = RessourceApplication.xmlDoc.SelectNodes("/values/group").Cast<XmlNode>().Select(n => n.Attributes["title"].Value);
            // Skip(1) drops the "== title ==" line, and Substring(3) strips "N) " from button
            // numbers of one digit, so "1) Les vins" gives "Les vins".
            Assert.Equal(titles.Append("À propos"), Lines().Skip(1).Select(l => l.Substring(3)));

            Tap("À propos");
            // Render writes the dialog after the screen's views, so the last two lines are its
            // title line and its message.
            Assert.Equal(new[] { "-- À propos --", Application.Context.Resources.GetString(Resource.String.credit) }, Lines().TakeLast(2));
            Device.Input("b");
            Assert.DoesNotContain("-- À propos --", Lines());
        }

        [Fact]
        public void SeriesAsksTenNewQuestionsAndScoresTheGoodAnswers()
        {
            Device.Start();
            Tap("Les fromages");
            // Maps each cheese to the name attribute of its region; a cheese listed twice would
            // make ToDictionary throw.
            var regions = RessourceApplication.xmlDoc.SelectNodes("/values/group[@key='fromages']/string").Cast<XmlNode>().ToDictionary(n => n.InnerText, n => n.Attributes["name"].Value);
            var asked = new HashSet<string>();
            for (int question = 1; question <= 10; question++)
            {
                // Turning the phone neither starts the question again nor counts its answer twice.
                Device.Input("r");
                var lines = Lines();
                Assert.Equal(new[] { "== Question ==", $"Question {question} / 10", "Quel fromage vient de cette région ?" }, lines.Take(3));
                // lines[3] is the region. Skip(5) also passes one further line, which the test
                // does not check, to reach the four answer buttons.
                var region = lines[3];
                var answers = lines.Skip(5).Select(l => l.Substring(3)).ToList();
                Assert.Equal(4, answers.Distinct().Count());
                var good = Assert.Single(answers, a => regions[a] == region);
                Assert.True(asked.Add(region + "|" + good));

                // Five good answers out of ten give the 50 % checked at the end.
                Tap(question <= 5 ? good : answers.First(a => a != good));
                // Turning the phone on the result screen must recreate it with the same text.
                Device.Input("r");
                Assert.Equal(question <= 5
                    ? new[] { "== Bonne réponse ==", $"Bonne réponse pour {region} :", good, "1) Suivant" }
                    : new[] { "== Mauvaise réponse ==", "Mauvaise réponse", $"La bonne réponse pour {region} était :", good, "1) Suivant" }, Lines());
                Tap("Suivant");
            }
            Assert.Equal(new[] { "== Résultat ==", "Votre score : 50 %" }, Lines().Take(2));
        }

        [Fact]
        public void CountdownOpensTheFailureScreenAfterFifteenSeconds()
        {
            Device.Start();
            Tap("Les vins");
            var started = DateTime.UtcNow;
            WaitFor(() => Device.Screen is FailureActivity);
            // The lower bound of 14 leaves a second's margin below the fifteen seconds.
            Assert.InRange((DateTime.UtcNow - started).TotalSeconds, 14, 60);
            Assert.Equal(new[] { "== Mauvaise réponse ==", "Temps écoulé" }, Lines().Take(2));
        }

        [Fact]
        public void BackReturnsToTheSeriesListAndTheNextSeriesStartsAnew()
        {
            Device.Start();
            // Back on the question, then on the success screen, then on the failure screen.
            foreach (var screen in new[] { typeof(HomeActivity), typeof(SuccessActivity), typeof(FailureActivity) })
            {
                Tap("Les vins");
                Assert.Equal("Question 1 / 10", Lines()[1]);
                var answers = Lines().Skip(5).Select(l => l.Substring(3));
                if (screen != typeof(HomeActivity))
                {
                    // For SuccessActivity this picks the answer equal to
                    // RessourceApplication.answer; for FailureActivity it picks the first one that
                    // differs.
                    Tap(answers.First(a => (a == RessourceApplication.answer) == (screen == typeof(SuccessActivity))));
                }
                Assert.IsType(screen, Device.Screen);
                Device.Input("b");
                Assert.IsType<MainActivity>(Device.Screen);
            }
            PlaySeries();
            while (Device.Screen is EndActivity)
            {
                Device.Input("b");
            }
            Assert.IsType<MainActivity>(Device.Screen);
            Tap("Les vins");
            // A series begun after a finished one starts with its good count back at 0.
            Assert.Equal(0, RessourceApplication.good);
            Device.Input("b");

            foreach (var result in new[] { typeof(SuccessActivity), typeof(FailureActivity), typeof(EndActivity) })
            {
                // Starting a result screen with no series running must not leave it on top. The
                // test runs on the input thread, so Launch prints nothing.
                Application.Context.StartActivity(new Intent(Application.Context, result));
                Assert.IsType<MainActivity>(Device.Screen);
            }

            Device.Input("b");
            // InBackground is set only by MoveTaskToBack, so Back on the series list sent the app
            // to the background.
            Assert.True(Device.InBackground);
        }

        [Fact]
        public void HomeMidQuestionStopsTheCountdown()
        {
            Device.Start();
            Tap("Les fromages");
            var bar = Device.Screen.FindViewById<ProgressBar>(Resource.Id.progressBar);
            // Waiting for progress above 2 proves the countdown is running. After Home, 300 ms
            // lets a pending tick land, and then the value must hold for a full second.
            WaitFor(() => bar.Progress > 2);
            Device.Input("h");
            Thread.Sleep(300);
            var progress = bar.Progress;
            Thread.Sleep(1000);
            Assert.Equal(progress, bar.Progress);
            Assert.IsType<HomeActivity>(Device.Screen);
            Device.Input("b");
        }

        [Fact]
        public void EndScreenLeadsBackAndThenAsksForARating()
        {
            var output = new StringWriter();
            // Device.Launch writes an address that no activity opens to the console, so the store
            // link shows up in the captured output.
            Console.SetOut(output);
            Device.Start();
            PlaySeries();
            var firstEnd = DateTime.UtcNow;
            Assert.StartsWith("Votre score : ", Lines()[1]);
            // The prompt may already be due from uses counted by earlier tests in the same run. If
            // not, a second series played at least ten seconds after the first should show it.
            if (!Lines().Contains(PromptTitle))
            {
                Tap("Retour");
                Assert.IsType<MainActivity>(Device.Screen);
                WaitFor(() => DateTime.UtcNow > firstEnd.AddSeconds(10));
                PlaySeries();
            }

            Tap("Maintenant");
            Assert.Contains("market://details?id=com.basequizz", output.ToString());
            Tap("Retour");
            PlaySeries();
            // Maintenant calls Done, so no later series shows the prompt.
            Assert.DoesNotContain(PromptTitle, Lines());
        }

        [Fact]
        public void RatingPromptWaitsForUsesAndTimeAndHonoursTheAnswer()
        {
            Device.Start();
            var screen = Device.Screen;
            AndroidPlaystoreAudit Audit(TimeSpan untilPrompt, TimeSpan remindLater)
            {
                return new AndroidPlaystoreAudit { TimeUntilPrompt = untilPrompt, UsesUntilPrompt = 2, PromptTitle = "Noter", ReviewAppStoreButtonText = "Maintenant", RemindLaterButtonText = "Plus tard", DontRemindButtonText = "Jamais", RemindLaterTimeToWait = remindLater };
            }

            // With zero waits, the first Run counts one use of two and shows nothing. The second
            // shows the prompt. "Plus tard" sets remindAfter to now, so the third shows it again.
            // "Jamais" sets done, so the fourth stays silent.
            var audit = Audit(TimeSpan.Zero, TimeSpan.Zero);
            audit.Run(screen);
            Assert.DoesNotContain("-- Noter --", Lines());
            audit.Run(screen);
            Tap("Plus tard");
            audit.Run(screen);
            Tap("Jamais");
            audit.Run(screen);
            Assert.DoesNotContain("-- Noter --", Lines());

            // A one-hour reminder wait keeps the third Run silent even though two uses are
            // counted.
            var later = Audit(TimeSpan.Zero, TimeSpan.FromHours(1));
            later.Run(screen);
            later.Run(screen);
            Tap("Plus tard");
            later.Run(screen);
            Assert.DoesNotContain("-- Noter --", Lines());

            // Three uses exceed UsesUntilPrompt, but the first use was less than an hour ago.
            var early = Audit(TimeSpan.FromHours(1), TimeSpan.Zero);
            early.Run(screen);
            early.Run(screen);
            early.Run(screen);
            Assert.DoesNotContain("-- Noter --", Lines());
        }
    }
}
