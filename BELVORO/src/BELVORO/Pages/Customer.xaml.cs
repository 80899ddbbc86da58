/*
 * Gets a CustomerViewModel from the app's service container once per page instance and exposes it
 * through the read-only ViewModel property.
 */
using Windows.System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using BELVORO.Data.ViewModel;

namespace BELVORO.Pages
{
    public sealed partial class Customer : Page
    {
        private readonly CustomerViewModel _viewModel;

        public Customer()
        {
            // Resolved before InitializeComponent, so ViewModel is already set while the page's
            // markup loads.
            _viewModel = App.GetService<CustomerViewModel>();
            InitializeComponent();
        }

        public CustomerViewModel ViewModel => _viewModel;
    }
}
