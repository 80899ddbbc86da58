using global::Microsoft.UI.Xaml.Controls;
using global::Microsoft.UI.Xaml.Navigation;
using global::BELVORO.ViewModel;

namespace BELVORO.Pages
{
    public sealed partial class Checkpoint6 : 
        global::Microsoft.UI.Xaml.Controls.Page
    {
        private readonly BELVORO.ViewModel.Cp6ViewModel _viewModel;

        public BELVORO.ViewModel.Cp6ViewModel ViewModel => this._viewModel;

        /// <summary>
        /// Detach the view model.
        /// </summary>
        /// <param name="e"></param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnNavigatingFrom(Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);

            this.ViewModel?.Detach();
        }
    }
}
