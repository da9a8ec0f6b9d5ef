namespace dralaVia.Mobile.Core.Traits
{
    /// <summary>
    /// Marks a view model whose public properties can be carried in an Android bundle when a page
    /// is restored.
    /// </summary>
    public interface IAndroidBundlable
    {
    }
}
