/*
 * Answers XAML metadata queries by passing each type lookup, whether by System.Type or by full
 * name, to one XamlTypeInfoProvider that it creates on first use and then reuses. Xmlns
 * definitions are not passed on; an empty array is returned instead.
 */
using System.Diagnostics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Interop;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Text;
using Windows.Foundation;
using WinRT;
using Microsoft.UI.Xaml.Data;
using Classes;

namespace BELVORO.BELVORO_XamlTypeInfo
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606" )]
  [global::WinRT.WinRTExposedType(typeof(global::ExposedTypes.XamlMetadataExposedTypes))]
  [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Markup.IXamlMetadataProvider")]
  [global::System.Diagnostics.DebuggerNonUserCode()]
  public sealed class XamlMetaDataProvider : global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider
  {
    private global::App.XamlBindings.XamlTypeInfoProvider _provider;
    /// <summary>
    /// Creates the provider on first access and returns that same instance afterwards, so it is
    /// only built once a lookup actually happens.
    /// </summary>
    private global::App.XamlBindings.XamlTypeInfoProvider Provider
    {
      [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get
      {
        if(_provider is null)
        {
          _provider = new global::App.XamlBindings.XamlTypeInfoProvider();
        }
        return _provider;
      }
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [global::Windows.Foundation.Metadata.DefaultOverload]
    public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(global::System.Type type)
    {
      // Both GetXamlType overloads share the lazily created provider, and the result is whatever
      // its by-type lookup returns, with nothing added here.
      return Provider.GetXamlTypeByType(type);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(string fullName)
    {
      return Provider.GetXamlTypeByName(fullName);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public global::Microsoft.UI.Xaml.Markup.XmlnsDefinition[] GetXmlnsDefinitions()
    {
      // Builds a new zero-length array on every call, so callers get a non-null result holding no
      // namespace mappings.
      return new global::Microsoft.UI.Xaml.Markup.XmlnsDefinition[0];
    }
  }
}
