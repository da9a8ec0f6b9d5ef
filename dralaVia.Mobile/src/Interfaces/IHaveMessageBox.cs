/*
 * Implementers expose a read-only MessageBoxViewModel through their MessageBox property.
 */
using dralaVia.Mobile.ViewModels;

namespace dralaVia.Mobile.Interfaces
{
    public interface IHaveMessageBox
    {
        MessageBoxViewModel MessageBox { get; }
    }
}
