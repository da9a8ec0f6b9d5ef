/*
 * Has no members beyond its parameterless constructor.
 */
namespace dralaVia.Mobile.ViewModels.Affaires
{
    public class EmptyModel
    {
        public EmptyModel()
        {
        }
    }
}
