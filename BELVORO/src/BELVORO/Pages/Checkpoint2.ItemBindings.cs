/*
 * Builds the Checkpoint2 page and binds its checkpoint item template to CheckpointItem data. The
 * page resolves a Cp2ViewModel once and resets it on navigation away, but only when sending has
 * completed. InitializeComponent loads the page markup, and the loader then calls Connect to hand
 * over named elements and GetBindingConnector to attach binding objects. Each realized item Grid
 * gets its own CheckpointItemTemplate, which keeps the current item and pushes its values into the
 * row's controls through the BindingHelper setters. An item reaches the template either through
 * DataContextChanged or through list phase processing, and the template stops listening to
 * DataContextChanged once phase processing has started.
 */
#pragma warning disable
#pragma warning restore CA1416

namespace BELVORO.Pages
{
    using BELVORO.Data.Model;
    using BELVORO.Data.ViewModel;
    using Microsoft.UI.Xaml.Controls;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Eine Seite mit eigenst?ndigen Inhalten oder f?r die Verwendung innerhalb eines Rahmens.
    /// </summary>
    public sealed partial class Checkpoint2 : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        /// <summary>
        /// Resolved once, when the page object is constructed, so every read of ViewModel during
        /// the page's lifetime returns this same instance.
        /// </summary>
        private readonly Cp2ViewModel pageViewModel = App.GetService<Cp2ViewModel>();

        /// <summary>
        /// Die Anwendungsebene, die von dieser bestimmten Seite verwendet wird.
        /// </summary>
        public global::BELVORO.Data.ViewModel.Cp2ViewModel ViewModel
        {
            // Returns the stored field without creating anything, so bindings against ViewModel
            // and code reading it always see the same object.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.pageViewModel; }
        }

        /// <summary>
        /// Runs while the frame is leaving the page. The view model is cleared only after a
        /// completed send, so unfinished input survives navigating away and back to this page
        /// instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override async void OnNavigatingFrom(global::Microsoft.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            // GetValueOrDefault turns a null IsSendCompleted into false, so an unknown send state
            // keeps the data rather than resetting it.
            if (this.pageViewModel.IsSendCompleted.GetValueOrDefault())
            {
                // Reset runs before the base call, so the view model is already cleared by the
                // time navigation continues.
                this.pageViewModel.Reset();
            }
            base.OnNavigatingFrom(e);
        }
    }
}

namespace BELVORO.Pages
{
    using BELVORO.Data;
    using BELVORO.Data.Model;
    using BELVORO.Data.ViewModel;
    using BELVORO.Data.ViewModel.Controls;
    using BELVORO.UserControls;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Controls.Primitives;
    using Microsoft.UI.Xaml.Data;
    using Microsoft.UI.Xaml.Interop;
    using Microsoft.UI.Xaml.Markup;
    using Microsoft.UI.Xaml.Media;
    using Microsoft.UI.Xaml.Media.Imaging;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Telerik.UI.Xaml.Controls.Chart;
    using Windows.UI.Text;
    using muxc = Microsoft.UI.Xaml.Controls;

    public sealed partial class Checkpoint2 : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        /// <summary>
        /// Root Grid of the page, assigned when Connect receives connection id 2.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        private global::Microsoft.UI.Xaml.Controls.Grid rootGrid;
        /// <summary>
        /// Assigned when Connect receives connection id 14.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        private global::Microsoft.UI.Xaml.Controls.Grid innerGrid;
        /// <summary>
        /// Telerik chart, assigned when Connect receives connection id 15.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        private global::Telerik.UI.Xaml.Controls.Chart.RadCartesianChart cartesianChart;
        /// <summary>
        /// Set by InitializeComponent and by every Connect call. Once true, InitializeComponent
        /// returns without loading the markup again.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        private bool isComponentLoaded;
        /// <summary>
        /// Holds the connector created for connection id 1, so the page keeps a reference to it
        /// after GetBindingConnector returns.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        private BELVORO.Pages.Checkpoint2.IBindingTarget bindingConnector;

        /// <summary>
        /// Loads the page markup from the app package at most once per page object. The flag is set
        /// before LoadComponent, so if loading throws, a later call still returns without trying
        /// again.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.isComponentLoaded)
            {
                return;
            }

            this.isComponentLoaded = true;
            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/Checkpoint2.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }

        /// <summary>
        /// Called during loading with the connection id of each named element. The target is cast
        /// with the WinRT As helper, and ids other than 2, 14 and 15 are ignored.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerNonUserCode]
        public void Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 2:
                    this.rootGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 14:
                    this.innerGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 15:
                    this.cartesianChart = global::WinRT.CastExtensions.As<global::Telerik.UI.Xaml.Controls.Chart.RadCartesianChart>(target);
                    break;
                default:
                    break;
            }

            // Set even for ignored ids, so any Connect call marks the page as loaded and blocks a
            // later InitializeComponent from loading again.
            this.isComponentLoaded = true;
        }

        /// <summary>
        /// Creates the binding object for a connection id. Id 1 is the page itself, and id 7 is
        /// each realized item template Grid. Any other id returns null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerNonUserCode]
        public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int __connectionId, object __resources)
        {
            global::Microsoft.UI.Xaml.Markup.IComponentConnector component = null;
            switch (__connectionId)
            {
                // Page-level bindings: __resources is the page. The connector is tied to this page
                // as its root, stored in bindingConnector, and its OnElementLoaded handler is
                // attached to the page's Loading event.
                case 1:
                    {
                        global::Microsoft.UI.Xaml.Controls.Page controlInstance_element0 = (global::Microsoft.UI.Xaml.Controls.Page)(__resources);
                        BELVORO.Pages.Checkpoint2.BindingConnector this_XCheckpoint2_0 = new BELVORO.Pages.Checkpoint2.BindingConnector();
                        component = this_XCheckpoint2_0;
                        this_XCheckpoint2_0.TryConnectRoot(this);
                        this_XCheckpoint2_0.SetRootElement(this);
                        this.bindingConnector = this_XCheckpoint2_0;
                        ((global::Microsoft.UI.Xaml.FrameworkElement)(controlInstance_element0)).Loading += this_XCheckpoint2_0.OnElementLoaded;
                    }
                    break;
                // Runs for every realized item Grid, so each row gets its own
                // CheckpointItemTemplate with its own element references and current item.
                case 7:
                    {
                        global::Microsoft.UI.Xaml.Controls.Grid controlInstance = (global::Microsoft.UI.Xaml.Controls.Grid)(__resources);
                        global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate this_VCheckpointItemTemplate_0 = new global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate();
                        component = this_VCheckpointItemTemplate_0;
                        // Seeds the template with the Grid's current DataContext. A null
                        // DataContext leaves the item unset until a non-null value arrives.
                        this_VCheckpointItemTemplate_0.TryUpdateItem(((global::Microsoft.UI.Xaml.FrameworkElement)(controlInstance)).DataContext);
                        // Passes the page rather than the Grid, so FindResource later searches the
                        // page's Resources before the application resources.
                        this_VCheckpointItemTemplate_0.TrackElement(this);
                        ((global::Microsoft.UI.Xaml.FrameworkElement)(controlInstance)).DataContextChanged += this_VCheckpointItemTemplate_0.OnDataContextChanged;
                        // Registers the template on the Grid as extension and template component,
                        // so the hosting list can drive it through ProcessBindings, ResetTemplate
                        // and Initialize.
                        global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance((global::Microsoft.UI.Xaml.FrameworkElement)(controlInstance), this_VCheckpointItemTemplate_0);
                        global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(controlInstance, this_VCheckpointItemTemplate_0);
                    }
                    break;
            }

            // Null for any connection id other than 1 and 7.
            return component;
        }

        /// <summary>
        /// Static setters that assign one property each. The overloads taking targetNullValue
        /// replace a null value with targetNullValue converted to the property's type, but only
        /// when targetNullValue is not null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [DebuggerNonUserCode]
        private static class BindingHelper
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetColumnSpan(global::Microsoft.UI.Xaml.FrameworkElement obj, int value)
            {
                // Sets the Grid.ColumnSpan attached property on the element.
                global::Microsoft.UI.Xaml.Controls.Grid.SetColumnSpan(obj, value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetVisibility(global::Microsoft.UI.Xaml.UIElement obj, global::Microsoft.UI.Xaml.Visibility value)
            {
                obj.Visibility = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetItemsSource(global::Microsoft.UI.Xaml.Controls.ItemsControl obj, object value, string targetNullValue)
            {
                // When both value and targetNullValue are null, ItemsSource is set to null.
                if (value == null && targetNullValue != null)
                {
                    value = global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), targetNullValue);
                }
                obj.ItemsSource = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetIsChecked(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj, global::System.Nullable<bool> value, string targetNullValue)
            {
                // A missing bool is converted from targetNullValue. If both are absent, IsChecked
                // is set to null.
                if (!value.HasValue && targetNullValue != null)
                {
                    value = (bool)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(bool), targetNullValue);
                }
                obj.IsChecked = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetIsEnabled(global::Microsoft.UI.Xaml.Controls.Control obj, bool value)
            {
                obj.IsEnabled = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetIsValid(global::BELVORO.UserControls.GoodBadAccept obj, bool value)
            {
                obj.IsValid = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetSeriesItemsSource(global::Telerik.UI.Xaml.Controls.Chart.ChartSeries obj, global::System.Collections.IEnumerable value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
                    // Replaces a null source for the chart series with targetNullValue converted
                    // to IEnumerable.
                    value = (global::System.Collections.IEnumerable)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Collections.IEnumerable), targetNullValue);
                }
                obj.ItemsSource = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetIsVisibleInLegend(global::Telerik.UI.Xaml.Controls.Chart.PointTemplateSeries obj, bool value)
            {
                obj.IsVisibleInLegend = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetMaximum(global::Telerik.UI.Xaml.Controls.Chart.NumericalAxis obj, double value)
            {
                obj.Maximum = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetText(global::Microsoft.UI.Xaml.Controls.TextBlock obj, string value, string targetNullValue)
            {
                // No conversion is needed, because targetNullValue is already a string.
                if (value == null && targetNullValue != null)
                {
                    value = targetNullValue;
                }
                // Example: value null with targetNullValue "-" shows "-". Value null with
                // targetNullValue null shows an empty string, never null.
                obj.Text = value ?? string.Empty;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetCommand(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase obj, global::System.Windows.Input.ICommand value, string targetNullValue)
            {
                if (value == null && targetNullValue != null)
                {
                    // The substitute command comes from converting targetNullValue to ICommand.
                    value = (global::System.Windows.Input.ICommand)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(global::System.Windows.Input.ICommand), targetNullValue);
                }
                obj.Command = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetAccept(global::BELVORO.UserControls.GoodBadAccept obj, bool value)
            {
                obj.Accept = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetShowAccept(global::BELVORO.UserControls.GoodBadAccept obj, bool value)
            {
                obj.ShowAccept = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
        [DebuggerNonUserCode]
        private partial class CheckpointItemTemplate : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, BELVORO.Pages.Checkpoint2.IBindingTarget
        {
            /// <summary>
            /// Last non-null item accepted by TryUpdateItem. Update applies it with the
            /// full-refresh flag.
            /// </summary>
            private global::BELVORO.Data.Model.CheckpointItem checkpointItem = default;
            /// <summary>
            /// True once Update or phase 0 has run, so Initialize then skips its own update.
            /// </summary>
            private bool hasUpdated = default;
            /// <summary>
            /// Only bit 31 is set, which gives int.MinValue. Update passes it to request a full
            /// refresh, and every Apply method accepts it together with bit 0.
            /// </summary>
            private const int HighBitFlag = unchecked((int)(1) << 31);
            private const int SecondHighBitFlag = 1 << 30;
            /// <summary>
            /// Resources of the tracked element, cached on the first FindResource call.
            /// </summary>
            private global::Microsoft.UI.Xaml.ResourceDictionary resourceDictionary = default;
            /// <summary>
            /// Weak reference from TrackElement. It is used once by FindResource and then set to
            /// null.
            /// </summary>
            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> weakElement = default;
            /// <summary>
            /// Becomes true on the first phase 0, after which the DataContextChanged handler is no
            /// longer attached.
            /// </summary>
            private bool isDetached = default;
            /// <summary>
            /// Held weakly, so the template does not keep its root Grid alive. It is used only to
            /// detach the DataContextChanged handler.
            /// </summary>
            private global::System.WeakReference weakGrid = default;
            private global::Microsoft.UI.Xaml.Controls.TextBlock titleTextBlock = default;
            private global::BELVORO.UserControls.GoodBadAccept acceptControl = default;
            /// <summary>
            /// Target for the item's Description.
            /// </summary>
            private global::Microsoft.UI.Xaml.Controls.TextBlock itemText = default;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CheckpointItemTemplate()
            {
            }

            /// <summary>
            /// Receives the template's elements: id 7 is the root Grid, kept weakly, and ids 8 to
            /// 10 are the title text, the GoodBadAccept control and the item text.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Connect(int connectionId, object target)
            {
                switch (connectionId)
                {
                    case 7:
                        this.weakGrid = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target));
                        break;
                    case 8:
                        this.titleTextBlock = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 9:
                        this.acceptControl = global::WinRT.CastExtensions.As<global::BELVORO.UserControls.GoodBadAccept>(target);
                        break;
                    case 10:
                        this.itemText = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2606")]
            [MethodImpl(MethodImplOptions.NoInlining)]
            [DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int __connectionId, object __resources)
            {
                // The template has no nested binding components, so every id yields null.
                return null;
            }

            /// <summary>
            /// Only non-null new values trigger a refresh. When the DataContext becomes null, the
            /// controls keep showing the previous item.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (this.TryUpdateItem(args.NewValue))
                {
                    this.Update();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool ProcessBinding(uint __columnNumber)
            {
                // Column-by-column processing is not offered, and any call throws
                // NotSupportedException.
                throw new global::System.NotSupportedException();
            }

            /// <summary>
            /// Adapts the list's container event: item, index and phase are passed on, and the
            /// returned -1 means no later phase is requested.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs e)
            {
                int nextPhase = -1;
                this.ProcessBindings(e.Item, (int)e.ItemIndex, (int)e.Phase, out nextPhase);
                return nextPhase;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ResetTemplate()
            {
                // Recycle has an empty body, so a reset keeps the stored item and element
                // references until the next ProcessBindings call overwrites them.
                this.Recycle();
            }

            /// <summary>
            /// Phase 0 stores the item, detaches from DataContextChanged the first time, and marks
            /// the template as updated. Every phase then calls ApplyItem with bit 1 &lt;&lt; phase.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                switch (phase)
                {
                    case 0:
                        nextPhase = -1;
                        this.TryUpdateItem(item);
                        if (!this.isDetached)
                        {
                            // Set before the Grid lookup, so detaching is attempted only once,
                            // even if the Grid has already been collected and the handler cannot
                            // be removed.
                            this.isDetached = true;
                            global::Microsoft.UI.Xaml.Controls.Grid element = this.weakGrid.Target as global::Microsoft.UI.Xaml.Controls.Grid;
                            if (element != null)
                            {
                                element.DataContextChanged -= this.OnDataContextChanged;
                            }
                        }
                        this.hasUpdated = true;
                        break;
                }

                // Example: phase 0 gives 1, which passes the ApplyItem test and refreshes the
                // controls. Phase 1 gives 2, which fails the test, so nothing is reapplied.
                this.ApplyItem(global::WinRT.CastExtensions.As<global::BELVORO.Data.Model.CheckpointItem>(item), 1 << phase);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Recycle()
            {
            }

            /// <summary>
            /// Refreshes only if nothing has been applied yet, so a row already filled by phase 0
            /// is not applied twice.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Initialize()
            {
                if (!this.hasUpdated)
                {
                    this.Update();
                }
            }

            /// <summary>
            /// Applies the stored item with the full-refresh flag. If no item is stored, ApplyItem
            /// does nothing, but hasUpdated still becomes true.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Update()
            {
                this.ApplyItem(this.checkpointItem, global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate.HighBitFlag);
                this.hasUpdated = true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void StopTracking()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DisconnectUnloadedObject(int connectionId)
            {
                // The template declares no unloadable elements, so every id throws
                // ArgumentException.
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            /// <summary>
            /// Returns true and replaces the stored item for any non-null value. For null it
            /// returns false and keeps the previous item.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool TryUpdateItem(object newValue)
            {
                if (newValue != null)
                {
                    this.checkpointItem = global::WinRT.CastExtensions.As<global::BELVORO.Data.Model.CheckpointItem>(newValue);
                    return true;
                }

                return false;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void TrackElement(global::Microsoft.UI.Xaml.FrameworkElement element)
            {
                this.weakElement = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(element);
            }

            /// <summary>
            /// The first call reads the tracked element's Resources, caches them and drops the weak
            /// reference. A key is looked up in that dictionary first and in the application
            /// resources otherwise, and the result is cast to IValueConverter.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public global::Microsoft.UI.Xaml.Data.IValueConverter FindResource(string key)
            {
                if (this.resourceDictionary == null)
                {
                    global::Microsoft.UI.Xaml.FrameworkElement element = default;
                    this.weakElement.TryGetTarget(out element);
                    this.resourceDictionary = element.Resources;
                    this.weakElement = null;
                }

                if (this.resourceDictionary.ContainsKey(key))
                {
                    return (global::Microsoft.UI.Xaml.Data.IValueConverter)this.resourceDictionary[key];
                }

                return (global::Microsoft.UI.Xaml.Data.IValueConverter)global::Microsoft.UI.Xaml.Application.Current.Resources[key];
            }

            /// <summary>
            /// A null item applies nothing, so the controls keep their previous values.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ApplyItem(BELVORO.Data.Model.CheckpointItem obj, int columnNumber)
            {
                if (obj != null)
                {
                    // Example: columnNumber 1 gives 1 & (int.MinValue | 1) = 1, so all five values
                    // are applied. Bit 30 or bit 1 alone gives 0, so they are skipped.
                    if ((columnNumber & (global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate.HighBitFlag | (1 << 0))) != 0)
                    {
                        this.ApplyTitle(obj.Title, columnNumber);
                        this.ApplyValid(obj.Valid, columnNumber);
                        this.ApplyAcceptedValid(obj.AcceptedValid, columnNumber);
                        this.ApplyShowCheckMark(obj.ShowCheckMark, columnNumber);
                        this.UpdateItemText(obj.Description, columnNumber);
                    }
                }
            }

            /// <summary>
            /// The null targetNullValue means a null Title is shown as empty text.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ApplyTitle(string obj, int columnNumber)
            {
                if ((columnNumber & (global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate.HighBitFlag | (1 << 0))) != 0)
                {
                    global::BELVORO.Pages.Checkpoint2.BindingHelper.SetText(this.titleTextBlock, obj, null);
                }
            }

            /// <summary>
            /// Pushes the item's Valid flag into IsValid on the GoodBadAccept control.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ApplyValid(bool obj, int columnNumber)
            {
                if ((columnNumber & (global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate.HighBitFlag | (1 << 0))) != 0)
                {
                    global::BELVORO.Pages.Checkpoint2.BindingHelper.SetIsValid(this.acceptControl, obj);
                }
            }

            /// <summary>
            /// The same AcceptedValid value sets both Accept and ShowAccept, so the accept part is
            /// shown exactly when it is set.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ApplyAcceptedValid(bool obj, int columnNumber)
            {
                if ((columnNumber & (global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate.HighBitFlag | (1 << 0))) != 0)
                {
                    global::BELVORO.Pages.Checkpoint2.BindingHelper.SetAccept(this.acceptControl, obj);
                    global::BELVORO.Pages.Checkpoint2.BindingHelper.SetShowAccept(this.acceptControl, obj);
                }
            }

            /// <summary>
            /// Controls the visibility of the whole GoodBadAccept control, not only one part of it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ApplyShowCheckMark(bool obj, int columnNumber)
            {
                if ((columnNumber & (global::BELVORO.Pages.Checkpoint2.CheckpointItemTemplate.HighBitFlag | (1 << 0))) != 0)
                {
                    // The converter registered under "B2V" turns the bool into a Visibility. It is
                    // looked up on every call, while the resource dictionary itself stays cached.
                    global::BELVORO.Pages.Checkpoint2.BindingHelper.SetVisibility(this.acceptControl, (global::Microsoft.UI.Xaml.Visibility)this.FindResource("B2V").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }
        }
    }
}
