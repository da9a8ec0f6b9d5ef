/*
 * A Frame-based card that re-raises its tap handler's calls as its own Tapped event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AATCardView : Frame
    {
        public event EventHandler Tapped;

        public AATCardView()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Passes the incoming sender on unchanged, not this view; does nothing when no one has
            // subscribed.
            Tapped?.Invoke(sender, e);
        }
    }
}
