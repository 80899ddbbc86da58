#pragma warning disable 1591

namespace BELVORO.Pages
{
    /// <summary>
    /// Checkpoint5
    /// </summary>
    public sealed partial class Checkpoint5 : 
        global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private readonly global::BELVORO.ViewModel.Cp5ViewModel viewModel;

        /// <summary>
        /// ViewModel
        /// </summary>
        public global::BELVORO.ViewModel.Cp5ViewModel ViewModel
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return viewModel;
            }
        }

        /// <summary>
        /// OnNavigatingFrom
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            this.ViewModel?.Detach();
        }
    }
}

#pragma warning restore 1591
