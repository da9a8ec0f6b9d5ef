namespace dralaVia.Mobile.Models
{
    /// <summary>
    /// Enumaration des différentes étapes de la création d'un nouveau formulaire
    /// </summary>
    public enum FormStep
	{
		/// <summary>
		/// Values run from 0 for Etape1 to 13 for Etape14, one below the step number.
		/// </summary>
		Etape1,
		Etape2,
		Etape3,
		Etape4,
		Etape5,
		Etape6,
		Etape7,
		Etape8,
		Etape9,
		Etape10,
		Etape11,
		Etape12,
		Etape13,
		Etape14
	}
}
