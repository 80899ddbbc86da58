/*
 * Holds one element's grid placement and size as change-notifying properties.
 */
namespace BELVORO.Data.ViewModel;

[MvvmGen.ViewModel]
public partial class LayoutPosition
{
    [MvvmGen.Property] private int column;
    [MvvmGen.Property] private int columnSpan;
    [MvvmGen.Property] private int row;
    [MvvmGen.Property] private int rowSpan;
    [MvvmGen.Property] private int width;
    [MvvmGen.Property] private int height;

    /// <summary>
    /// The generated constructor calls this, and spans start at 1 so a new element occupies a
    /// single cell.
    /// </summary>
    partial void OnInitialize()
    {
        Row = 0;
        Column = 0;
        RowSpan = 1;
        ColumnSpan = 1;
        Width = Height = 0;
    }
}
