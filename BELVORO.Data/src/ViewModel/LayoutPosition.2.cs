/*
 * Holds a region's grid cell, spans and size; MvvmGen's generated constructor calls OnInitialize
 * to set starting values.
 */
using MvvmGen;
using MvvmGen.ViewModels;

namespace BELVORO.Data.ViewModel;

[ViewModel]
public partial class LayoutPosition : ViewModelBase
{
    #region Fields

    [Property]
    private int column;
    [Property]
    private int columnSpan;
    [Property]
    private int row;
    [Property]
    private int rowSpan;
    [Property]
    private int width;
    [Property]
    private int height;

    #endregion

    partial void OnInitialize()
    {
        Column = 0;
        Row = 0;
        // Spans start at 1, so a new position covers exactly the single cell at column 0, row 0.
        ColumnSpan = 1;
        RowSpan = 1;
        Height = 0;
        Width = 0;
    }
}
