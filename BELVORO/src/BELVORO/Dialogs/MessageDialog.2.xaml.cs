using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace BELVORO.Dialogs;

/// <summary>
/// Zeigt den Nachricht-Dialog an
/// </summary>
public sealed partial class MessageDialog : ContentDialog
{
    private readonly Microsoft.UI.Xaml.UIElement _owner;

    /// <summary>
    /// Zeigt eine Nachricht mit einem OK-Button an
    /// </summary>
    public async Task ShowMessage(string title, string message)
    {
        this.XamlRoot = this._owner.XamlRoot;

        this.Title = title;
        this.Message.Text = message;

        this.CloseButtonText = "OK";
        this.PrimaryButtonText = this.SecondaryButtonText = string.Empty;

        this.DefaultButton = ContentDialogButton.Close;

        await this.ShowAsync();
    }

    /// <summary>
    /// Zeigt eine Yes No Nachricht an
    /// </summary>
    /// <returns>Gibt true zurück, wenn Yes gedrückt wurde, sonst false.</returns>
    public async Task<bool> ShowYesNoMessage(string title, string message, string yes, string no)
    {
        this.XamlRoot = this._owner.XamlRoot;

        this.Title=title;
        this.Message.Text=message;


        this.PrimaryButtonText = yes;
        this.SecondaryButtonText = no;
        this.CloseButtonText = string.Empty;

        this.DefaultButton = ContentDialogButton.Secondary;


        ContentDialogResult diagResult = await ShowAsync();

        return diagResult == ContentDialogResult.Primary;
    }
}
