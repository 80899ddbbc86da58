/*
 * Code-behind for the checkpoint page. On load it sets a shared template path. The forward button
 * either loads event data through the view model or swaps the program grid for the event grid. The
 * copy buttons turn the event grid or the waiting grid into text on the clipboard. Both ListLoad
 * and the forward handler decide what to do from the view model's checkpoint event list.
 */
using BELVORO.Data;
using BELVORO.Models;
using Telerik.Documents;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using System;
using System.Diagnostics.Eventing.Reader;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Pickers;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Navigation;
using CommunityToolkit.Mvvm.DependencyInjection;
using BELVORO.ViewModels;
using Microsoft.UI.Xaml.Controls;
using Telerik.UI.Xaml.Controls.Diagram.Layout;
using Telerik.UI.Xaml.Controls.Diagram;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextualData.Csv;
using System.Reflection;
using Type = System.Reflection.TypeInfo;
using FluentCsv.Core.Model;
using BELVORO.Utilities;
using Telerik.Windows.Documents.Flow.Model.Lists;
using System.Collections.Generic;
using Windows.ApplicationModel.DataTransfer;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
namespace BELVORO.Pages
{
    public sealed partial class Checkpoint2 : Page
    {
        public Checkpoint2()
        {

            InitializeComponent();
        }

        private async void rPA___Loaded(object sender, RoutedEventArgs e)
        {

            // The assignment runs on a thread-pool thread, and the handler awaits it.
            await Task.Run(() => MonitoringConstants.CHECKPOINT_CREWPROFILE = @"\\fileserver.example\kod\UYGULAMALAR\WELVALIX_TOOLS\DATABASE\template_excel\LSV\LSV - CHECKPOINT - YAPILACAK.xlsx");
        }
        private void ListLoad()
        {
            // If eventList is null, it counts as empty, so the data is
            // loaded.
            if ((ViewModel._checkpointList.eventList?.Count ?? 0) <= 0)
            {
                ViewModel.GetData();
                ViewModel._checkpointList.GetExportGridDatas();

            }

        }

        private void childgridView_Loaded(object sender, RoutedEventArgs e)
        {
            // An empty or null list triggers a load and leaves the program grid showing. A
            // non-empty list switches to the event grid.
            if ((ViewModel._checkpointList.eventList?.Count ?? 0) <= 0)
            {
                ListLoad();
            }
            else
            {
                programGrid.Visibility = Visibility.Collapsed;
                eventGrid.Visibility = Visibility.Visible;
                waitGrid.Visibility = Visibility.Collapsed;

            }

        }

        private void copyExportGridButton_Click(object sender, RoutedEventArgs e)
        {
            // The grid is read from the page that App.GetTabContent returns, not from this
            // instance.
            var current = App.GetTabContent<Checkpoint2>();
            List<string> gridDatas = ConvertGridToString(current.ExportGrid);

            // Rows are joined with a carriage return plus 117 spaces, because joining 118 null
            // strings with a space yields 117 spaces.
            DataPackage package = new DataPackage();
            package.SetText(string.Join($"\r{string.Join(" ", new string[118])}", gridDatas));
            Clipboard.SetContent(package);
        }

        private void copyWaitGridButton_Click(object sender, RoutedEventArgs e)
        {
            var current = App.GetTabContent<Checkpoint2>();
            List<string> gridDatas = ConvertGridToString(current.WaitGrid);

            DataPackage package = new DataPackage();
            package.SetText(string.Join($"\r{string.Join(" ", new string[118])}", gridDatas));
            Clipboard.SetContent(package);
        }
    }
}
