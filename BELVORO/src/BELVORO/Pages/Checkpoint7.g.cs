namespace BELVORO.Pages
{
    public sealed partial class Checkpoint7 : global::Microsoft.UI.Xaml.Controls.Page
    {
        private readonly global::BELVORO.ViewModel.Cp7ViewModel viewModel;

        public global::BELVORO.ViewModel.Cp7ViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
        }

        protected override void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            this.ViewModel?.Detach();
        }
    }
}
