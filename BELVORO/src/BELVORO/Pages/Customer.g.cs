namespace BELVORO.Pages {
    public sealed partial class Customer : global::Microsoft.UI.Xaml.Controls.Page
    {
        private readonly global::BELVORO.Data.ViewModel.CustomerViewModel viewModel;
        public global::BELVORO.Data.ViewModel.CustomerViewModel ViewModel
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
            get => viewModel;
        }
    }
}
