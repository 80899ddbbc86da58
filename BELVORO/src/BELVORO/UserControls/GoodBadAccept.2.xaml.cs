/*
 * Holds the bindable state behind a good/bad indicator with an optional accept checkbox. Accept is
 * a dependency property, while the other inputs are plain properties that raise PropertyChanged.
 * The read-only visibility and checkbox values are computed from IsValid, Accept, ShowAccept and
 * IsReadOnly. Their names are raised from the setters of those inputs, so bindings refresh
 * whenever an input changes.
 */
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.Runtime.CompilerServices;

namespace BELVORO.UserControls
{

    public sealed partial class GoodBadAccept : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Bindings to the computed properties depend on the input setters raising their names,
        /// because those properties have no setters.
        /// </summary>
        public new event PropertyChangedEventHandler? PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string? propertyName = null) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));}

        /// <summary>
        /// Registered with a default of false, so Accept reads false until it is set.
        /// </summary>
        public static readonly DependencyProperty AcceptProperty =  DependencyProperty.Register("Accept",typeof(bool), typeof(GoodBadAccept), new PropertyMetadata(false));

        private readonly SolidColorBrush RedBackground;
        private readonly SolidColorBrush GreenBackground;
        
        public bool Accept
        {
            get => (bool)GetValue(AcceptProperty);
            set
            {
                SetValue(AcceptProperty, value);
                // The brush follows Accept, green when accepted and red otherwise. GoodColor
                // raises a change only when the brush reference differs.
                GoodColor = value ? GreenBackground : RedBackground;
                // Both visibility getters read Accept, so they are announced again here.
                // ShowAcceptInternal does not depend on Accept.
                NotifyPropertyChanged("IsGoodVisible");
                NotifyPropertyChanged("IsBadVisible");
            }
        }
        public string? AcceptText
        {
            get => acceptText;
            set
            {
                if (acceptText != value)
                {
                    acceptText = value;
                    NotifyPropertyChanged("AcceptText");
                }
            }
        }
        private string? acceptText = null;


        public SolidColorBrush GoodColor
        {
            get => goodBackground;
            set 
            {   if(goodBackground != value)
                {
                    goodBackground = value;
                    NotifyPropertyChanged("GoodColor");
                }
            }
        }
        private SolidColorBrush goodBackground;

        public Visibility IsBadVisible
        {
            get
            {
                // Bad shows only when the value is neither valid nor accepted. For example,
                // IsValid false and Accept false gives Visible, and either one true gives
                // Collapsed.
                return (!isValid && !Accept) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility IsGoodVisible
        {
            get
            {
                // This is the exact complement of IsBadVisible, so exactly one of the two
                // indicators is visible.
                return (!isValid && !Accept) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public bool IsValid
        {
            get => isValid;
            set 
            {
                if (isValid != value)
                {
                    isValid = value;
                    NotifyPropertyChanged("IsGoodVisible");
                    NotifyPropertyChanged("IsBadVisible");
                    // ShowAcceptInternal also reads IsValid, so a validity change can show or hide
                    // the checkbox.
                    NotifyPropertyChanged("ShowAcceptInternal");
                }
            }
        }
        private bool isValid;

        public bool ShowAccept 
        { 
            get => doShowAccept;
            set 
            { 
                if (doShowAccept != value)
                {
                    doShowAccept = value;
                    NotifyPropertyChanged("ShowAccept");
                    NotifyPropertyChanged("ShowAcceptInternal");
                }
            }
        }
        private bool doShowAccept;

        public bool IsCheckboxEnabled { get => !IsReadOnly; }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    NotifyPropertyChanged("IsReadOnly");
                    NotifyPropertyChanged("IsCheckboxEnabled");
                }
            }
        }
        private bool isReadOnly;


        // Internal calculated value, shows as checkbox (seprated from ShowAccept value so ShowAccept can still be set)
        public bool ShowAcceptInternal
        {
            // For example, ShowAccept true with IsValid true gives false, because a valid value
            // needs no acceptance.
            get { return ShowAccept && !IsValid; }
        }


    }
}
