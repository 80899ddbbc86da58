namespace BELVORO.Pages
{
    public sealed partial class Checkpoint8 : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private readonly BELVORO.ViewModel.Cp8ViewModel viewModel;

        public BELVORO.ViewModel.Cp8ViewModel ViewModel => viewModel;

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            this.ViewModel?.Detach();
        }
    }
}
