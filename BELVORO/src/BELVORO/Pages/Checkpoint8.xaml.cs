/*
 * A WinUI page that takes its Cp8ViewModel from the app's service lookup, attaching it when
 * navigated to and detaching it when navigation away begins.
 */
using BELVORO.ViewModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint8 : Page
    {
        private readonly Cp8ViewModel viewModel;
        public Cp8ViewModel ViewModel => viewModel;

        public Checkpoint8()
        {
            // Assigned before InitializeComponent, so the ViewModel property already holds a value
            // while the XAML is built.
            viewModel = App.GetService<Cp8ViewModel>();
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            ViewModel?.Attach();
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            // Undoes the Attach made in OnNavigatedTo.
            ViewModel?.Detach();
        }
    }
}
