using System.Collections.Generic;
using System.Runtime.InteropServices;
using Windows.Storage.Pickers;
using WinRT;

namespace BELVORO.Pages
{
    public sealed partial class ResultsPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        private readonly global::BELVORO.Data.ViewModel.ResultsViewModel viewModel;

        [global::System.Runtime.InteropServices.DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        static extern nint GetActiveWindow();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            ViewModel?.Detach();
        }

        /// <summary>
        /// ViewModel
        /// </summary>
        public global::BELVORO.Data.ViewModel.ResultsViewModel ViewModel
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.viewModel;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async global::System.Threading.Tasks.Task<string?> PickSavePathAsync(string fileName)
        {
            FileSavePicker savePicker = new FileSavePicker();

            // Use CastExtensions.As<T>() extension method because
            // the cast operator is not supported with WinUI and WinAppSDK
            savePicker.As<IInitializeWithWindow>().Initialize(GetActiveWindow());

            // Set options for your file save picker
            savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            savePicker.FileTypeChoices.Add("PDF", new List<string>() { ".pdf" });
            savePicker.SuggestedFileName = fileName;

            var file = await (savePicker.PickSaveFileAsync());

            return file?.Path;
        }

        [global::System.Runtime.InteropServices.ComImport()]
        [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
        [global::System.Runtime.InteropServices.Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        private interface IInitializeWithWindow
        {
            void Initialize([global::System.Runtime.InteropServices.In] nint hwnd);
        }
    }
}
