/*
 * Builds a read-only vertical summary of one network operator's attestation. It shows a title
 * label, then a question label and an answer label for each answer exposed by an
 * AttestationSummaryViewModel wrapping the operator's Attestation. If there are no answers it
 * shows a single italic placeholder instead. Label styles are looked up in application resources
 * once per type.
 */
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using belvaRix.Contracts.Interfaces;
using System.Linq;
using WPF = Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    public class AttestationSummaryView : StackLayout
    {
        /// <summary>
        /// These static fields read Application.Current.Resources when the type is first used, so
        /// the resources must already be loaded by then.
        /// </summary>
        private static readonly Style TitleStyle = (Style)Application.Current.Resources["AttestationTitle"];
        private static readonly Style QuestionStyle = (Style)Application.Current.Resources["AttestationQuestion"];
        private static readonly Style AnswerStyle = (Style)Application.Current.Resources["AttestationAnswer"];

        public AttestationSummaryView(IExploitantReseau exploitantReseau)
        {
            var viewModel = new AttestationSummaryViewModel(exploitantReseau.Attestation);

            string title = exploitantReseau.Libelle;
            // The precision is appended only when it is required and non-empty. For example,
            // Libelle "X" with Precisions "Y" gives "X (Y)".
            if(exploitantReseau.NeedPrecisions && !string.IsNullOrEmpty(exploitantReseau.Precisions))
            {
                title += " (" + exploitantReseau.Precisions + ")";
            }

            var titleLabel = new Label { Text = title, Style = TitleStyle };

            Children.Add(titleLabel);

            if(!viewModel.Answers.Any())
            {
                var noAnswerLabel = new Label
                {
                    Text = "Pas de réponse",
                    Style = QuestionStyle,
                    FontAttributes = FontAttributes.Italic,
                };
                Children.Add(noAnswerLabel);
                // Returning here keeps the placeholder as the only entry under the title.
                return;
            }

            foreach(var answer in viewModel.Answers)
            {
                var questionLabel = new Label { Text = answer.Question, Style = QuestionStyle };
                Children.Add(questionLabel);
                var answerLabel = new Label { Text = answer.Answer, Style = AnswerStyle };
                Children.Add(answerLabel);
            }
        }
    }
}
