/*
 * Resolves its view-model from the application's services when constructed, then calls the
 * view-model's Attach on navigation to the page and Detach on navigation away.
 */
using BELVORO.ViewModel;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace BELVORO.Pages
{
    /// <summary>
    /// Checkpoint 5 test page.
    /// </summary>
    public sealed partial class Checkpoint5 : Page
    {
        readonly Cp5ViewModel viewModel;

        public Checkpoint5()
        {
            // Assigned before InitializeComponent, so ViewModel is already set while the markup is
            // loaded.
            viewModel = App.GetService<Cp5ViewModel>();
            InitializeComponent();
        }

        /// <summary>
        /// Gets the view-model.
        /// </summary>
        public Cp5ViewModel ViewModel
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get => viewModel;
        }

        /// <inheritdoc />
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Skipped if ViewModel is null.
            ViewModel?.Attach();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            // Paired with Attach in OnNavigatedTo, so each arrival at the page is matched by one
            // Detach on leaving.
            ViewModel?.Detach();
        }
    }
}
