namespace BELVORO.Pages
{
    /// <summary>
    /// Checkpoint4
    /// </summary>
    public sealed partial class Checkpoint4 : global::Microsoft.UI.Xaml.Controls.Page
    {
        private readonly global::BELVORO.ViewModel.Cp4ViewModel viewModel;

        public Checkpoint4()
        {
            viewModel = App.GetService<global::BELVORO.ViewModel.Cp4ViewModel>();
            InitializeComponent();
        }

        /// <summary>
        /// ViewModel
        /// </summary>
        public global::BELVORO.ViewModel.Cp4ViewModel ViewModel
        {
            get
            {
                return this.viewModel;
            }
        }

        protected override void OnNavigatedTo(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            ViewModel?.Attach();
        }

        protected override void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            ViewModel?.Detach();
        }
    }
}
