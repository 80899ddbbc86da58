#pragma warning disable 1591

namespace App.XamlBindings
{
    internal partial class XamlTypeInfoProvider
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int FindMemberIndex(string Key)
        {
            if (memberNames == null)
            {
                PopulateTables();
            }
            for (int i = 0; i < (memberNames.Length); i++)
            {
                if (string.CompareOrdinal(memberNames[i], Key) == 0)
                {
                    return (i);
                }
            }
            return (-1);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int FindTypeIndex(global::System.Type type)
        {
            if (typeCandidates == null)
            {
                PopulateTables();
            }
            for (int i = 0; i < (typeCandidates.Length); i++)
            {
                if (type == typeCandidates[i])
                {
                    return (i);
                }
            }
            return (-1);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateXamlControlsResources()
        {
            global::Microsoft.UI.Xaml.Controls.XamlControlsResources obj = new global::Microsoft.UI.Xaml.Controls.XamlControlsResources();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateBooleanToVisibilityConverter()
        {
            global::BELVORO.Converter.BooleanToVisibilityConverter obj = new global::BELVORO.Converter.BooleanToVisibilityConverter();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpointColorToBrush()
        {
            global::BELVORO.Converter.CheckpointColorToBrush obj = new global::BELVORO.Converter.CheckpointColorToBrush();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateBooleanToBrushConverter()
        {
            global::BELVORO.Converter.BooleanToBrushConverter obj = new global::BELVORO.Converter.BooleanToBrushConverter();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateStringLengthToBrushConverter()
        {
            global::BELVORO.Converter.StringLengthToBrushConverter obj = new global::BELVORO.Converter.StringLengthToBrushConverter();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateProgressRing()
        {
            global::Microsoft.UI.Xaml.Controls.ProgressRing obj = new global::Microsoft.UI.Xaml.Controls.ProgressRing();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateActivationDialog()
        {
            global::BELVORO.Dialogs.ActivationDialog obj = new global::BELVORO.Dialogs.ActivationDialog();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateViewModelBase()
        {
            global::MvvmGen.ViewModels.ViewModelBase obj = new global::MvvmGen.ViewModels.ViewModelBase();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateDeactivationDialog()
        {
            global::BELVORO.Dialogs.DeactivationDialog obj = new global::BELVORO.Dialogs.DeactivationDialog();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateNavigationView()
        {
            global::Microsoft.UI.Xaml.Controls.NavigationView obj = new global::Microsoft.UI.Xaml.Controls.NavigationView();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateNavigationViewTemplateSettings()
        {
            global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings obj = new global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateNavigationViewItemHeader()
        {
            global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader obj = new global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateNavigationViewItem()
        {
            global::Microsoft.UI.Xaml.Controls.NavigationViewItem obj = new global::Microsoft.UI.Xaml.Controls.NavigationViewItem();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateInfoBadge()
        {
            global::Microsoft.UI.Xaml.Controls.InfoBadge obj = new global::Microsoft.UI.Xaml.Controls.InfoBadge();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateNavigationViewItemSeparator()
        {
            global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator obj = new global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateGoodBadAccept()
        {
            global::BELVORO.UserControls.GoodBadAccept obj = new global::BELVORO.UserControls.GoodBadAccept();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint1()
        {
            global::BELVORO.Pages.Checkpoint1 obj = new global::BELVORO.Pages.Checkpoint1();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateRadCartesianChart()
        {
            global::Telerik.UI.Xaml.Controls.Chart.RadCartesianChart obj = new global::Telerik.UI.Xaml.Controls.Chart.RadCartesianChart();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfCartesianSeries()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.CartesianSeries>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateObservableCollectionOfDataTemplate()
        {
            global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.DataTemplate> obj = new global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.DataTemplate>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfDataTemplate()
        {
            global::System.Collections.ObjectModel.Collection<global::Microsoft.UI.Xaml.DataTemplate> obj = new global::System.Collections.ObjectModel.Collection<global::Microsoft.UI.Xaml.DataTemplate>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateObservableCollectionOfChartSeriesLabelDefinition()
        {
            global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition> obj = new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfChartSeriesLabelDefinition()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateChartSeriesLabelDefinition()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition obj = new global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesLabelDefinition();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCartesianChartGrid()
        {
            global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid obj = new global::Telerik.UI.Xaml.Controls.Chart.CartesianChartGrid();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfChartBehavior()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.ChartBehavior>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfIndicatorBase()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.IndicatorBase>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfCategoricalDataPoint()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.Charting.CategoricalDataPoint> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.Charting.CategoricalDataPoint>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCategoricalDataPoint()
        {
            global::Telerik.Charting.CategoricalDataPoint obj = new global::Telerik.Charting.CategoricalDataPoint();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfCartesianChartAnnotation()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Chart.CartesianChartAnnotation>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateChartSeriesProvider()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesProvider obj = new global::Telerik.UI.Xaml.Controls.Chart.ChartSeriesProvider();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateChartPalette()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPalette obj = new global::Telerik.UI.Xaml.Controls.Chart.ChartPalette();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateContainerVisualsFactory()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ContainerVisualsFactory obj = new global::Telerik.UI.Xaml.Controls.Chart.ContainerVisualsFactory();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateRadLegendControl()
        {
            global::Telerik.UI.Xaml.Controls.Primitives.RadLegendControl obj = new global::Telerik.UI.Xaml.Controls.Primitives.RadLegendControl();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateLegendItemCollection()
        {
            global::Telerik.UI.Xaml.Controls.Primitives.LegendItemCollection obj = new global::Telerik.UI.Xaml.Controls.Primitives.LegendItemCollection();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateObservableCollectionOfLegendItem()
        {
            global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Primitives.LegendItem> obj = new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Primitives.LegendItem>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfLegendItem()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Primitives.LegendItem> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Primitives.LegendItem>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateLegendItem()
        {
            global::Telerik.UI.Xaml.Controls.Primitives.LegendItem obj = new global::Telerik.UI.Xaml.Controls.Primitives.LegendItem();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateLinearAxis()
        {
            global::Telerik.UI.Xaml.Controls.Chart.LinearAxis obj = new global::Telerik.UI.Xaml.Controls.Chart.LinearAxis();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateObservableCollectionOfBrush()
        {
            global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.Media.Brush> obj = new global::System.Collections.ObjectModel.ObservableCollection<global::Microsoft.UI.Xaml.Media.Brush>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfBrush()
        {
            global::System.Collections.ObjectModel.Collection<global::Microsoft.UI.Xaml.Media.Brush> obj = new global::System.Collections.ObjectModel.Collection<global::Microsoft.UI.Xaml.Media.Brush>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateChartTooltipBehavior()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior obj = new global::Telerik.UI.Xaml.Controls.Chart.ChartTooltipBehavior();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateChartPanAndZoomBehavior()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior obj = new global::Telerik.UI.Xaml.Controls.Chart.ChartPanAndZoomBehavior();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateScatterSplineSeries()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries obj = new global::Telerik.UI.Xaml.Controls.Chart.ScatterSplineSeries();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateScatterLineSeries()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries obj = new global::Telerik.UI.Xaml.Controls.Chart.ScatterLineSeries();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateScatterPointSeries()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries obj = new global::Telerik.UI.Xaml.Controls.Chart.ScatterPointSeries();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfScatterDataPoint()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.Charting.ScatterDataPoint> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.Charting.ScatterDataPoint>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateScatterDataPoint()
        {
            global::Telerik.Charting.ScatterDataPoint obj = new global::Telerik.Charting.ScatterDataPoint();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreatePropertyNameDataPointBinding()
        {
            global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding obj = new global::Telerik.UI.Xaml.Controls.Chart.PropertyNameDataPointBinding();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint2()
        {
            global::BELVORO.Pages.Checkpoint2 obj = new global::BELVORO.Pages.Checkpoint2();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint3()
        {
            global::BELVORO.Pages.Checkpoint3 obj = new global::BELVORO.Pages.Checkpoint3();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint4()
        {
            global::BELVORO.Pages.Checkpoint4 obj = new global::BELVORO.Pages.Checkpoint4();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint5()
        {
            global::BELVORO.Pages.Checkpoint5 obj = new global::BELVORO.Pages.Checkpoint5();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint6()
        {
            global::BELVORO.Pages.Checkpoint6 obj = new global::BELVORO.Pages.Checkpoint6();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint7()
        {
            global::BELVORO.Pages.Checkpoint7 obj = new global::BELVORO.Pages.Checkpoint7();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateNumberBox()
        {
            global::Microsoft.UI.Xaml.Controls.NumberBox obj = new global::Microsoft.UI.Xaml.Controls.NumberBox();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCheckpoint8()
        {
            global::BELVORO.Pages.Checkpoint8 obj = new global::BELVORO.Pages.Checkpoint8();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCustomer()
        {
            global::BELVORO.Pages.Customer obj = new global::BELVORO.Pages.Customer();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateWebView2()
        {
            global::Microsoft.UI.Xaml.Controls.WebView2 obj = new global::Microsoft.UI.Xaml.Controls.WebView2();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateNetmanPage()
        {
            global::BELVORO.Pages.NetmanPage obj = new global::BELVORO.Pages.NetmanPage();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateResultsPage()
        {
            global::BELVORO.Pages.ResultsPage obj = new global::BELVORO.Pages.ResultsPage();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateRadioButtons()
        {
            global::Microsoft.UI.Xaml.Controls.RadioButtons obj = new global::Microsoft.UI.Xaml.Controls.RadioButtons();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateSettingsPage()
        {
            global::BELVORO.Pages.SettingsPage obj = new global::BELVORO.Pages.SettingsPage();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateTreeViewNode()
        {
            global::Microsoft.UI.Xaml.Controls.TreeViewNode obj = new global::Microsoft.UI.Xaml.Controls.TreeViewNode();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateRadRadialMenu()
        {
            global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu obj = new global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateBindableCollectionOfRadialMenuItem()
        {
            global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> obj = new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateObservableCollectionOfRadialMenuItem()
        {
            global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> obj = new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfRadialMenuItem()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateRadialMenuItem()
        {
            global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem obj = new global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuItem();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateBindableCollectionOfRadRadialMenuCommand()
        {
            global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> obj = new global::Telerik.Core.BindableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateObservableCollectionOfRadRadialMenuCommand()
        {
            global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> obj = new global::System.Collections.ObjectModel.ObservableCollection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateCollectionOfRadRadialMenuCommand()
        {
            global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>> obj = new global::System.Collections.ObjectModel.Collection<global::Telerik.UI.Xaml.Controls.Primitives.ControlCommandBase<global::Telerik.UI.Xaml.Controls.Navigation.RadRadialMenu>>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateRadialMenuTriggerBehavior()
        {
            global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuTriggerBehavior obj = new global::Telerik.UI.Xaml.Controls.Navigation.RadialMenuTriggerBehavior();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateBusyIndicatorAnimationAdapter()
        {
            global::Telerik.UI.Xaml.Controls.Primitives.BusyIndicator.BusyIndicatorAnimationAdapter obj = new global::Telerik.UI.Xaml.Controls.Primitives.BusyIndicator.BusyIndicatorAnimationAdapter();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateChartAnnotationLabelDefinition()
        {
            global::Telerik.UI.Xaml.Controls.Chart.ChartAnnotationLabelDefinition obj = new global::Telerik.UI.Xaml.Controls.Chart.ChartAnnotationLabelDefinition();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreatePaletteEntryCollection()
        {
            global::Telerik.UI.Xaml.Controls.Chart.PaletteEntryCollection obj = new global::Telerik.UI.Xaml.Controls.Chart.PaletteEntryCollection();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object CreateListOfBrush()
        {
            global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Media.Brush> obj = new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Media.Brush>();
            return obj;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeXamlControlsResources()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeBooleanToVisibilityConverter()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Converter.BooleanToVisibilityConverter).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeCheckpointColorToBrush()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Converter.CheckpointColorToBrush).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeBooleanToBrushConverter()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Converter.BooleanToBrushConverter).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeStringLengthToBrushConverter()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Converter.StringLengthToBrushConverter).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeProgressRing()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeProgressRingTemplateSettings()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeActivationDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Dialogs.ActivationDialog).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeActivationDialogViewModel()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.ViewModel.ActivationDialogViewModel).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeViewModelBase()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::MvvmGen.ViewModels.ViewModelBase).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeDeactivationDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Dialogs.DeactivationDialog).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeDeactivationDialogViewModel()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.ViewModel.DeactivationDialogViewModel).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeMessageDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.Dialogs.MessageDialog).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationView()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationView).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewBackButtonVisible()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeSystemEnum()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Enum).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeSystemValueType()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.ValueType).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeIListOfObject()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<object>).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewDisplayMode()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewOverflowLabelMode()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewPaneDisplayMode()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewSelectionFollowsFocus()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewShoulderNavigationEnabled()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewTemplateSettings()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewItemHeader()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewItemBase()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemBase).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewItem()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeInfoBadge()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBadge).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeNavigationViewItemSeparator()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator).TypeHandle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeMainWindow()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::BELVORO.MainWindow).TypeHandle);
        }
    }
}

#pragma warning restore 1591
