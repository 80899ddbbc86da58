namespace BELVORO.Pages
{
    public sealed partial class Checkpoint4 : 
        global::Microsoft.UI.Xaml.Controls.Page
    {
        private readonly global::BELVORO.ViewModel.Cp4ViewModel viewModel;
        public global::BELVORO.ViewModel.Cp4ViewModel ViewModel
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => viewModel;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            this.ViewModel?.Detach();
        }
    }
}
