/*
 * Shows a good or bad marker, plus an accept checkbox offered only for values that are not valid.
 * IsValid and Accept together pick the visible marker, and Accept also swaps the good marker's
 * brush. ShowAccept and IsValid decide whether the checkbox appears, and IsReadOnly disables it.
 * Derived properties have no setters, so each input setter raises change notifications for the
 * derived names it affects.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BELVORO.UserControls
{
    public sealed partial class GoodBadAccept : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Default false means nothing is accepted.
        /// </summary>
        public static readonly DependencyProperty AcceptProperty = DependencyProperty.Register("Accept", typeof(bool), typeof(GoodBadAccept), new PropertyMetadata(false, OnAcceptChanged));

        private static void OnAcceptChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GoodBadAccept)d;
            // An accepted item uses the accept brush, so a good marker reached through Accept
            // can look different from one reached through IsValid.
            control.GoodColor = (bool)e.NewValue ? control.acceptBrush : control.defaultBrush;
            control.OnPropertyChanged(nameof(IsGoodVisible));
            control.OnPropertyChanged(nameof(IsBadVisible));
        }

        string acceptText;
        bool isValid;
        bool showAccept;
        bool isReadOnly;

        public GoodBadAccept()
        {
            defaultBrush = new SolidColorBrush(Microsoft.UI.Colors.Green);
            acceptBrush = new SolidColorBrush(Microsoft.UI.Colors.Orange);
            goodColor = defaultBrush;
            InitializeComponent();
        }

        public bool Accept
        {
            get { return (bool)GetValue(AcceptProperty); }

            set
            {
                SetValue(AcceptProperty, value);
            }
        }

        public string AcceptText {
            get { return acceptText; }

            set
            {
                if (acceptText != value)
                {
                    acceptText = value;
                    OnPropertyChanged();
                }
            }
        }

        public SolidColorBrush GoodColor
        {
            get { return goodColor; }

            set
            {
                if (goodColor != value)
                {
                    goodColor = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Bad shows only when neither valid nor accepted, and IsGoodVisible is its exact opposite.
        /// For example, IsValid false and Accept true gives good visible and bad collapsed.
        /// </summary>
        public Visibility IsBadVisible => IsValid || Accept ? Visibility.Collapsed : Visibility.Visible;

        public Visibility IsGoodVisible => IsValid || Accept ? Visibility.Visible : Visibility.Collapsed;

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (isValid != value)
                {
                    isValid = value;
                    OnPropertyChanged(nameof(IsGoodVisible));
                    OnPropertyChanged(nameof(IsBadVisible));
                    // ShowAcceptInternal depends on IsValid, so without this the checkbox would
                    // stay shown after the value turns valid.
                    OnPropertyChanged(nameof(ShowAcceptInternal));
                }
            }
        }

        public bool ShowAccept
        {
            get { return showAccept; }

            set
            {
                if (showAccept != value)
                {
                    showAccept = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(ShowAcceptInternal));
                }
            }
        }

        public bool IsCheckboxEnabled => !IsReadOnly;

        public bool IsReadOnly
        {
            get { return isReadOnly; }

            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(IsCheckboxEnabled));
                }
            }
        }

        /// <summary>
        /// For example, ShowAccept true and IsValid true gives false, because a valid value needs
        /// no accepting.
        /// </summary>
        public bool ShowAcceptInternal => ShowAccept && !IsValid;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        readonly SolidColorBrush defaultBrush;
        readonly SolidColorBrush acceptBrush;

        SolidColorBrush goodColor;
    }
}
