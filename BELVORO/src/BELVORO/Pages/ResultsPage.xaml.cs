/*
 * Shows the results view, taking its view model from the app's service container and giving it a
 * callback that asks the user where to save a PDF. The view model is attached when the page is
 * navigated to and detached when leaving. The callback opens a save picker tied to the active
 * window and returns the chosen path.
 */
using BELVORO.Data.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT;
using WinRT.Interop;

namespace BELVORO.Pages;

public sealed partial class ResultsPage : Page
{
	private readonly ResultsViewModel viewModel;
	public ResultsViewModel ViewModel => viewModel;

	public ResultsPage()
	{
		viewModel = App.GetService<ResultsViewModel>();
		InitializeComponent();
		if (viewModel is not null)
		{
			// Set only when the service lookup returned an instance.
			viewModel.GetStorageFilePathAsync = PickPdfSavePathAsync;
		}
	}

	protected override void OnNavigatedTo(NavigationEventArgs e)
	{
		base.OnNavigatedTo(e);
		ViewModel?.Attach();
	}

	protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
	{
		base.OnNavigatingFrom(e);
		ViewModel?.Detach();
	}

	[DllImport("user32.dll")]
	private static extern IntPtr GetActiveWindow();

	private async Task<string?> PickPdfSavePathAsync(string fileName)
	{
		var picker = new FileSavePicker
		{
			SuggestedStartLocation = PickerLocationId.DocumentsLibrary
		};

		var init = picker.As<IInitializeWithWindow>();
		// The picker must be given an owner window handle before it is shown.
		init.Initialize(GetActiveWindow());

		picker.FileTypeChoices.Add("PDF", [".pdf"]);
		picker.SuggestedFileName = fileName;

		var file = await picker.PickSaveFileAsync();
		// The picker returns null when the user cancels, so the caller gets null instead of a
		// path.
		return file?.Path;
	}

	[ComImport]
	[Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	private interface IInitializeWithWindow
	{
		void Initialize(nint hwnd);
	}
}
