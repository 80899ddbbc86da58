/*
 * Bundles eight slot positions and a redraw flag; MvvmGen generates a change-notifying property
 * for each marked field.
 */
namespace BELVORO.Data.ViewModel;

[MvvmGen.ViewModel]
public partial class LayoutElement
{
    /// <summary>
    /// Slots stay null until a position object is assigned; nothing here creates one.
    /// </summary>
    [MvvmGen.Property] private LayoutPosition e1;
    [MvvmGen.Property] private LayoutPosition e2;
    [MvvmGen.Property] private LayoutPosition e3;
    [MvvmGen.Property] private LayoutPosition e4;
    [MvvmGen.Property] private LayoutPosition e5;
    [MvvmGen.Property] private LayoutPosition e6;
    [MvvmGen.Property] private LayoutPosition e7;
    [MvvmGen.Property] private LayoutPosition e8;
    [MvvmGen.Property] private bool forceRedraw;
}
