namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Prevention measure of a risk (FkIdRisque).
    /// </summary>
    public interface IMesurePrevention
    {
        int Id { get; set; }
        string Libelle { get; set; }
        string ResponsableMiseEnOeuvre { get; set; }
        int FkIdRisque { get; set; }
    }

    /// <summary>
    /// Prevention measure of a risk of a fiche d'analyse de risques.
    /// </summary>
    public interface IMesurePreventionFAR : IMesurePrevention
    {
    }

    /// <summary>
    /// Prevention measure of a risk of an inspection commune préalable.
    /// </summary>
    public interface IMesurePreventionICP : IMesurePrevention
    {
    }
}
