using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

using Android.App;

namespace BaseQuizz
{
	/// <summary>
	/// Model pour l'application
	/// </summary>
	public class RessourceApplication :Application
	{     
        /// <summary>
        /// Nombre de questions d'une série
        /// </summary>
        public const int seriesLength = 10;

        /// <summary>
        /// Cumule le nombre de question jouées
        /// </summary>
        public static int questionNumber;

        /// <summary>
        /// Nombre de bonnes réponses
        /// </summary>
        public static int good;

        /// <summary>
        /// Random for choosing good answers
        /// </summary>
        private static Random _rdmAnswer;

        /// <summary>
        /// Random object to avoid ambiguity to random number with many question in the same time
        /// See random property
        /// </summary>
        /// <value>The random.</value>
        public static Random rdmAnswer {
            // Lazy creation; each generator is created once for the process and shared by every
            // question.
            get {
                if (_rdmAnswer == null)
                {
                    _rdmAnswer = new Random();
                }
                return _rdmAnswer;
            }
        }

        /// <summary>
        /// Random for choosing a region
        /// </summary>
        private static Random _rdmRegion;

        /// <summary>
        /// Random object to avoid ambiguity to random number with many question in the same time
        /// See random property
        /// </summary>
        /// <value>The random.</value>
        public static Random rdmRegion {
            get {
                if (_rdmRegion == null)
                {
                    _rdmRegion = new Random();
                }
                return _rdmRegion;
            }
        }

        /// <summary>
        /// Random for choosing wrong answer
        /// </summary>
        private static Random _rdmAnswerWrong;

        /// <summary>
        /// Random object to avoid ambiguity to random number with many question in the same time
        /// See random property
        /// </summary>
        /// <value>The random.</value>
        public static Random rdmAnswerWrong {
            get {
                if (_rdmAnswerWrong == null)
                {
                    _rdmAnswerWrong = new Random();
                }
                return _rdmAnswerWrong;
            }
        }

        /// <summary>
        /// Réponse à la quesiton en cours
        /// </summary>
        public static string answer;

        /// <summary>
        /// Région proposée dans la question
        /// </summary>
        public static string region;

        /// <summary>
        /// Holds "group|answer" pairs already asked in the current series, so a pair is never asked
        /// twice; MainActivity clears it by assigning null, and the getter then recreates it empty.
        /// </summary>
        public static List<string> _lastAnswers;
        public static List<string> lastAnswer {
            get
            {
                if (_lastAnswers == null) { _lastAnswers = new List<string>(); }
                return _lastAnswers;
            }
            set { _lastAnswers = value; }
        }

        /// <summary>
        /// Série de question choisie
        /// </summary>
        public static string current_group;

        /// <summary>
        /// Question à poser (commune à toutes les réponses
        /// </summary>
        public static string current_question;

        /// <summary>
        /// Message de félicitation
        /// </summary>
        public static string current_question_good;

        /// <summary>
        /// Message d'échec
        /// </summary>
        public static string current_question_bad;

        /// <summary>
        /// Timer end
        /// </summary>
        public static bool timer_end = false;

        /// <summary>
        /// The xml document.
        /// </summary>
        private static XmlDocument _xmlDoc;
        /// <summary>
        /// Parsed once from the bundled asset and cached for the whole process; every series and
        /// question query reads this same document.
        /// </summary>
        public static XmlDocument xmlDoc {
            get
            {
                if (_xmlDoc == null)
                {
                    _xmlDoc = new XmlDocument ();    
                    // No resolver, so external DTDs or entities referenced by the file are not
                    // fetched while loading.
                    _xmlDoc.XmlResolver = null;
                     
                    // The reader, and with it the asset stream, is closed at the end of this block.
                    using StreamReader sr = new StreamReader(Android.App.Application.Context.Assets.Open("values.xml"));
                    StringBuilder sb = new StringBuilder ();

                    // ReadLine strips line endings and AppendLine re-adds them, so the text keeps
                    // its line structure before LoadXml.
                    while (!sr.EndOfStream) { sb.AppendLine(sr.ReadLine()); }
                    _xmlDoc.LoadXml(sb.ToString());
                }

                return _xmlDoc;
            }
        }
	}
}
