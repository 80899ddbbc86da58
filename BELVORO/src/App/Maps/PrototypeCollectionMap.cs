/*
 * Casts untyped objects to a Telerik ChartPalette and reads or writes its stroke entry
 * collections, with each method covering one accessor.
 */
namespace App.Maps
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2409")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal partial class PrototypeCollectionMap
    {
        /// <summary>
        /// Assigns StrokeEntries. The casts throw InvalidCastException if e is not a ChartPalette
        /// or i is not a PaletteEntryCollection, while a null i passes the cast and is stored as
        /// null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private  void VisitProcess(object e, object i)
        {
          ((global::Telerik.UI.Xaml.Controls.Chart.ChartPalette)e).StrokeEntries  = (global::Telerik.UI.Xaml.Controls.Chart.PaletteEntryCollection)i;
          return;
        }

        /// <summary>
        /// Returns SpecialStrokeEntries typed as object, so callers must cast it back themselves.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private  object DestroyProcess(object e)
        {
          return ((global::Telerik.UI.Xaml.Controls.Chart.ChartPalette)e).SpecialStrokeEntries ;
        }

        /// <summary>
        /// Setter paired with DestroyProcess, following the same cast rules as VisitProcess.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private  void FlushProcess(object e, object i)
        {
          ((global::Telerik.UI.Xaml.Controls.Chart.ChartPalette)e).SpecialStrokeEntries  = (global::Telerik.UI.Xaml.Controls.Chart.PaletteEntryCollection)i;
          return;
        }
    }
}
