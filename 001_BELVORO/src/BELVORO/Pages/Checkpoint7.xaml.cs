using BELVORO.ViewModel;
using Microsoft.UI.Xaml.Navigation;
namespace BELVORO.Pages;
public sealed partial class Checkpoint7
{
    public Cp7ViewModel ViewModel { get; }
    protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
    {
        base.OnNavigatingFrom(e);
        ViewModel?.Detach();
    }
}
