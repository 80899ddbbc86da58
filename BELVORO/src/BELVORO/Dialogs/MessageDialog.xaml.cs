/*
 * Shows modal messages through one reusable dialog: each call sets the title, body and button
 * labels, takes the XamlRoot of the element passed at construction, then awaits ShowAsync.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BELVORO.Dialogs;
public sealed partial class MessageDialog : ContentDialog {
  private readonly UIElement _rootElement;

  public MessageDialog(UIElement rootElement) {
    this.InitializeComponent();
    this._rootElement = rootElement;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public async Task ShowMessage(string title, string message) {
    this.Title = title;
    this.tb.Text = message;
    this.XamlRoot = this._rootElement.XamlRoot;
    this.CloseButtonText = "OK";
    // Empty labels hide the primary and secondary buttons, which an earlier yes/no call may have
    // set on this same instance.
    this.PrimaryButtonText = this.SecondaryButtonText = string.Empty;
    this.DefaultButton = ContentDialogButton.Close;
    await this.ShowAsync();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public async Task<bool> ShowYesNoMessage(
    string title,
    string message,
    string yes,
    string no)
  {
    this.Title = title;
    this.tb.Text = message;
    this.PrimaryButtonText = yes;
    this.XamlRoot = this._rootElement.XamlRoot;
    this.SecondaryButtonText = no;
    this.CloseButtonText = string.Empty;
    this.DefaultButton = ContentDialogButton.Secondary;
    // The No button and any dismissal without a button both return false.
    return await this.ShowAsync() == ContentDialogResult.Primary;
  }
}
