/*
 * Groups eight named LayoutPosition regions and a forceRedraw flag into one view model; MvvmGen
 * turns each [Property] field into a public property that raises change notification.
 */
using MvvmGen;
using MvvmGen.ViewModels;

namespace BELVORO.Data.ViewModel;

[ViewModel]
public partial class LayoutElement : ViewModelBase
{
    #region Fields

    [Property] private LayoutPosition header;
    [Property] private LayoutPosition footer;
    [Property] private LayoutPosition leftPanel;
    [Property] private LayoutPosition rightPanel;
    [Property] private LayoutPosition topPanel;
    [Property] private LayoutPosition bottomPanel;
    [Property] private LayoutPosition centerPanel;
    [Property] private LayoutPosition overlay;
    [Property] private bool forceRedraw;

    #endregion
}
