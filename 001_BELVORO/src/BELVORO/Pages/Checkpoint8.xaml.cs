using BELVORO.ViewModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint8 : Page
    {
        private readonly Cp8ViewModel viewModel;
        public Cp8ViewModel ViewModel => viewModel;

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            ViewModel?.Detach();
        }
    }
}
