using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Control range: its questions, the affaire kinds (MaskTypeDossier) and levels it applies to.
    /// </summary>
    public interface IGammeControle : ISynchronizable
    {
        int Id { get; }
        string Nom { get; }
        int MaskTypeDossier { get; }
        bool IsActive { get; }
        IReadOnlyList<int> AvailableLevels { get; }
        IReadOnlyList<int> TypeActivite { get; }
        IReadOnlyList<IGammeControleQuestion> Questions { get; }
    }

    /// <summary>
    /// Question of a control range. Qualification holds a TypeQuestionControleQualification value.
    /// </summary>
    public interface IGammeControleQuestion
    {
        int Id { get; }
        string Libelle { get; }
        IReadOnlyList<string> Categorie { get; }
        int Ordre { get; }
        int Weight { get; }
        bool Active { get; }
        int Qualification { get; }
        bool Bloquante { get; }
        string Aide { get; }
        string AideDetaillee { get; }
    }
}
