#pragma warning disable CS0105, CS0108, CS0114, CS0162, CS0219, CS0414, CS0649, CS0657, CS0693, CS1573, CS8019, CS8596, CS8598, CS8600, CS8601, CS8602, CS8603, CS8604, CS8619, CS8620, CS8631, CS8633, CS8765, CS9057
namespace BELVORO.Pages {
    partial class Checkpoint2 : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {

        private readonly global::BELVORO.Data.ViewModel.Cp2ViewModel viewModel;
        public global::BELVORO.Data.ViewModel.Cp2ViewModel ViewModel => viewModel;

        /// <summary>
        /// InitializeComponent()
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2609")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void InitializeComponent() 
        {
            if (isComponentLoaded)
            {
                return;
            }
            isComponentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/Checkpoint2.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
            case 2:
                this.itemsGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                break;
            case 14:
                this.headerGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                break;
            case 15:
                this.chart = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.RadCartesianChart>(target);
                break;
            default:
                break;
            }
            this.isComponentLoaded = true;
        }

        /// <summary>
        /// Gets the binding connector for the element with the given connection id.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
        {
            global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
            switch (connectionId)
            {
            case 1:
                {
                    global::Microsoft.UI.Xaml.Controls.Page element1 = (global::Microsoft.UI.Xaml.Controls.Page)target;
                    BindingConnector bindings = new BindingConnector();
                    returnValue = bindings;
                    bindings.TryAttachPage(this);
                    bindings.TrackElement(this);
                    this.pageBinder = bindings;
                    element1.Loading += bindings.OnElementLoaded;
                }
                break;
            case 7:
                {
                    global::Microsoft.UI.Xaml.Controls.Grid element7 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                    CheckpointItemTemplate bindings = new CheckpointItemTemplate();
                    returnValue = bindings;
                    bindings.SetCheckpointItem(element7.DataContext);
                    bindings.SetRoot(this);
                    element7.DataContextChanged += bindings.OnDataContextChanged;
                    global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element7, bindings);
                    global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element7, bindings);
                }
                break;
            default:
                break;
            }
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.0")]
        private static class BindingHelper
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetColumnSpan(global::Microsoft.UI.Xaml.FrameworkElement obj, int value)
            {
                global::Microsoft.UI.Xaml.Controls.Grid.SetColumnSpan(obj, value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetVisibility(global::Microsoft.UI.Xaml.UIElement obj, global::Microsoft.UI.Xaml.Visibility value)
            {
                obj.Visibility = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetItemsSource(global::Microsoft.UI.Xaml.Controls.ItemsControl obj, object value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
                    value = global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
                }
                obj.ItemsSource = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetIsChecked(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj, bool? value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
                    value = (bool)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(bool), targetNullValue);
                }
                obj.IsChecked = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetIsEnabled(global::Microsoft.UI.Xaml.Controls.Control obj, bool value)
            {
                obj.IsEnabled = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetIsValid(global::BELVORO.UserControls.GoodBadAccept obj, bool value)
            {
                obj.IsValid = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetSeriesItemsSource(global::Telerik.UI.Xaml.Controls.Chart.ChartSeries obj, global::System.Collections.IEnumerable value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
                    value = (global::System.Collections.IEnumerable)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Collections.IEnumerable), targetNullValue);
                }
                obj.ItemsSource = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetIsVisibleInLegend(global::Telerik.UI.Xaml.Controls.Chart.PointTemplateSeries obj, bool value)
            {
                obj.IsVisibleInLegend = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetMaximum(global::Telerik.UI.Xaml.Controls.Chart.NumericalAxis obj, double value)
            {
                obj.Maximum = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetText(global::Microsoft.UI.Xaml.Controls.TextBlock obj, string value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
                    value = targetNullValue;
                }
                obj.Text = value ?? string.Empty;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetCommand(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, global::System.Windows.Input.ICommand value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
                    value = (global::System.Windows.Input.ICommand)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Windows.Input.ICommand), targetNullValue);
                }
                obj.Command = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetAccept(global::BELVORO.UserControls.GoodBadAccept obj, bool value)
            {
                obj.Accept = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void SetShowAccept(global::BELVORO.UserControls.GoodBadAccept obj, bool value)
            {
                obj.ShowAccept = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.IDataTemplateExtension")]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.0")]
        [global::WinRT.WinRTExposedType(typeof(global::App.ComExposed.DataTemplateDetails))]
        private partial class CheckpointItemTemplate :
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, IBindingConnector
        {
            private global::BELVORO.Data.Model.CheckpointItem checkpointItem;
            private bool isInitialized;
            private const int Bit31Flag = -2147483648;
            private const int Bit30Flag = 1073741824;
            private global::Microsoft.UI.Xaml.ResourceDictionary resourceDictionary;
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> weakRoot;
            private bool isAttached;
            private global::System.WeakReference weakGrid;
            private global::Microsoft.UI.Xaml.Controls.TextBlock titleText;
            private global::BELVORO.UserControls.GoodBadAccept goodBadAccept;
            private global::Microsoft.UI.Xaml.Controls.TextBlock statusText;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                case 7:
                    this.weakGrid = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target));
                    break;
                case 8:
                    this.titleText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                case 9:
                    this.goodBadAccept = global::WinRT.CastExtensions.As<global::BELVORO.UserControls.GoodBadAccept>(target);
                    break;
                case 10:
                    this.statusText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                default:
                    break;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetCheckpointItem(args.NewValue))
                {
                    Update();
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
                return nextPhase;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void ResetTemplate()
            {
                Recycle();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                switch(phase)
                {
                case 0:
                    nextPhase = -1;
                    SetCheckpointItem(item);
                    if (!isAttached)
                    {
                        isAttached = true;
                        global::Microsoft.UI.Xaml.Controls.Grid dataRoot = weakGrid.Target as global::Microsoft.UI.Xaml.Controls.Grid;
                        if (dataRoot != null)
                        {
                            dataRoot.DataContextChanged -= this.OnDataContextChanged;
                        }
                    }
                    isInitialized = true;
                    break;
                }
                ApplyItemBindings(global::WinRT.CastExtensions.As<global::BELVORO.Data.Model.CheckpointItem>(item), 1 << phase);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Recycle()
            {
            }

            /// <summary>
            /// Updates all bindings unless that has already happened.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Initialize()
            {
                if (!isInitialized)
                {
                    Update();
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Update()
            {
                ApplyItemBindings(this.checkpointItem, Bit31Flag);
                isInitialized = true;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void StopTracking()
            {
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool SetCheckpointItem(object newDataRoot)
            {
                if (newDataRoot != null)
                {
                    checkpointItem = global::WinRT.CastExtensions.As<global::BELVORO.Data.Model.CheckpointItem>(newDataRoot);
                    return true;
                }
                return false;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetRoot(global::Microsoft.UI.Xaml.FrameworkElement element)
            {
                weakRoot = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(element);
            }

            /// <summary>
            /// Lookup a resource by name.  First checks the Page's ResourceDictionary, then checks App's Resources.
            /// </summary>
            /// <param name="resourceName">Name of the resource to lookup</param>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public global::Microsoft.UI.Xaml.Data.IValueConverter GetResource(string resourceName)
            {
                if (resourceDictionary == null)
                {
                    global::Microsoft.UI.Xaml.FrameworkElement root;
                    weakRoot.TryGetTarget(out root);
                    resourceDictionary = root.Resources;
                    weakRoot = null;
                }
                object resource;
                if (resourceDictionary.ContainsKey(resourceName))
                {
                    resource = resourceDictionary[resourceName];
                }
                else
                {
                    resource = global::Microsoft.UI.Xaml.Application.Current.Resources[resourceName];
                }
                return (global::Microsoft.UI.Xaml.Data.IValueConverter)resource;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyItemBindings(global::BELVORO.Data.Model.CheckpointItem obj, int phase)
            {
                if (obj != null)
                {
                    if ((phase & (Bit31Flag | (1 << 0))) != 0)
                    {
                        this.ApplyTitle(obj.Title, phase);
                        this.ApplyValid(obj.Valid, phase);
                        this.ApplyAccepted(obj.AcceptedValid, phase);
                        this.SetGoodBadVisibility(obj.ShowCheckMark, phase);
                        this.SetStatusText(obj.Description, phase);
                    }
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyTitle(string obj, int phase)
            {
                if ((phase & (Bit31Flag | (1 << 0))) != 0)
                {
                    BindingHelper.SetText(titleText, obj, null);
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyValid(bool obj, int phase)
            {
                if ((phase & (Bit31Flag | (1 << 0))) != 0)
                {
                    BindingHelper.SetIsValid(goodBadAccept, obj);
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ApplyAccepted(bool obj, int phase)
            {
                if ((phase & (Bit31Flag | (1 << 0))) != 0)
                {
                    BindingHelper.SetAccept(goodBadAccept, obj);
                    BindingHelper.SetShowAccept(goodBadAccept, obj);
                }
            }
        }
    }
}
namespace BELVORO.Pages {
    [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IUIElementOverrides")]
    [global::WinRT.WinRTExposedTypeAttribute(typeof(global::App.ComExposed.PageDetails))]
    public sealed partial class Checkpoint2 : 
        global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2609")]
        private global::Microsoft.UI.Xaml.Controls.Grid itemsGrid;
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2609")]
        private global::Microsoft.UI.Xaml.Controls.Grid headerGrid;
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2609")]
        private global::Telerik.UI.Xaml.Controls.Chart.RadCartesianChart chart;
    
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2609")]
        private bool isComponentLoaded;
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2609")]
        private IBindingConnector pageBinder;
    }
}
