namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    /// <summary>
    /// What a save of a marquage-piquetage does to its status: kept as a draft (moving between
    /// steps, or saving the draft), sent to its validator, validated, or refused back to draft.
    /// </summary>
    public enum MarquagePiquetageAction
    {
        SwitchStep,
        BrouillonToBrouillon,
        Envoyé,
        BroullonToValidated,
        RejectToBrouillon
    }
}
