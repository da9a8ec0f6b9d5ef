using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    /// <summary>
    /// The answered questions of an operator's marquage-piquetage attestation, as pairs of question
    /// and answer text, in the order of the attestation form. Unanswered questions are left out.
    /// </summary>
    public class AttestationSummaryViewModel
    {
        public AttestationSummaryViewModel(IAttestationMarquagePiquetage attestation)
        {
            var answers = new List<AttestationAnswer>();
            if (attestation != null)
            {
                Add(answers, "Le marquage doit-il être fait par l'exploitant ?", YesNo(attestation.IsMarquageByExploitant));
                if (attestation.IsMarquageByExploitant == true)
                {
                    Add(answers, "Le marquage a-t-il été réalisé ?", YesNo(attestation.IsMarquageDone));
                    Add(answers, "Nom et prénom de la personne présente", attestation.PersonName);
                    Add(answers, "Numéro de téléphone", attestation.Telephone);
                    Add(answers, "Un compte rendu a-t-il été remis ?", YesNo(attestation.IsCompteRenduRemis));
                }
                else if (attestation.IsMarquageByExploitant == false)
                {
                    Add(answers, "Nature de l'ouvrage", Flags((TypeNatureOuvrageEnum) attestation.TypeNatureOuvrageEnum, false));
                    Add(answers, "Classe de précision", Flags((TypeClassePrecisionEnum) attestation.TypeClassePrecisionEnum, false));
                    Add(answers, "Éléments marqués", Flags((TypeElementsMarquesEnum) attestation.TypeElementsMarquesEnum));
                    Add(answers, "Matérialisé avec", Flags((TypeMaterialisationEnum) attestation.TypeMaterialisationEnum));
                    Add(answers, "Longueur mètre linéaire", attestation.LongueurMetreLineaire?.ToString());
                    Add(answers, "Profondeur estimée de l'ouvrage (cm)", attestation.ProfondeurEstimeeOuvrage?.ToString());
                    Add(answers, "Profondeur réglementaire de l'ouvrage (cm)", attestation.ProfondeurReglementaireOuvrage?.ToString());
                }

                Add(answers, "Commentaires et observations", attestation.Commentaire);
            }

            Answers = answers;
        }

        public IReadOnlyList<AttestationAnswer> Answers { get; }

        private static void Add(List<AttestationAnswer> answers, string question, string answer)
        {
            if (!string.IsNullOrWhiteSpace(answer))
                answers.Add(new AttestationAnswer(question, answer));
        }

        private static string YesNo(bool? value) => value == null ? null : value.Value ? "Oui" : "Non";

        /// <summary>
        /// The names of the values set, "None" (nothing chosen) left out.
        /// </summary>
        private static string Flags<TEnum>(TEnum value, bool isFlags = true) where TEnum : struct, Enum
        {
            var set = Enum.GetValues(typeof(TEnum)).Cast<TEnum>()
                .Where(a => Convert.ToInt64(a) != 0 && (isFlags ? value.HasFlag(a) : value.Equals(a)))
                .Select(a => a.ToString());
            return string.Join(", ", set);
        }
    }

    public class AttestationAnswer
    {
        public AttestationAnswer(string question, string answer)
        {
            Question = question;
            Answer = answer;
        }

        public string Question { get; }

        public string Answer { get; }
    }
}
