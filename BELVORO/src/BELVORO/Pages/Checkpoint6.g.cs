namespace BELVORO.Pages
{
    public sealed partial class Checkpoint6 : global::Microsoft.UI.Xaml.Controls.Page
    {
        private readonly global::BELVORO.ViewModel.Cp6ViewModel viewModel;

        public Checkpoint6()
        {
            viewModel = App.GetService<global::BELVORO.ViewModel.Cp6ViewModel>();
            InitializeComponent();
        }

        public global::BELVORO.ViewModel.Cp6ViewModel ViewModel
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => viewModel;
        }
        
        protected override void OnNavigatedTo(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            ViewModel?.Attach();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            this.ViewModel?.Detach();
        }
    }
}
