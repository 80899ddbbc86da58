/*
 * Keeps the inspection state of one connected device as bindable properties and derives a single
 * IsValid flag from them. Most checks pair an externally set IsValid flag with a Confirmation flag
 * a user can tick. Setting any confirmation, the invalid label, the expiry flag or the production
 * month or year reruns SetIsValid. Setting TypeLabel or IsOldImplementationAccepted also reruns it
 * and then publishes a DutHasChangedEvent through the injected event aggregator.
 */
using System;
using BELVORO.Data.Enums;
using BELVORO.Data.Events;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    [Inject(typeof(IEventAggregator))]
    public partial class Dut : ViewModelBase
    {
        [Property] private string address;
        [Property] private string dLoc;
        [Property] private string id;
        /// <summary>
        /// The IsValid flags are plain properties, so setting one does not rerun SetIsValid; set
        /// them before a property that does.
        /// </summary>
        [Property] private bool idIsValid;
        [Property] private string guidelineVersion;
        [Property] private bool guidelineVersionIsValid;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private bool guidelineVersionConfirmation;
        [Property] private bool isOldImplementation;
        [Property, PropertyCallMethod(nameof(HandleOldImplementationAccepted))] private bool isOldImplementationAccepted;
        [Property] private string manufacturer;
        [Property] private bool manufacturerIsValid;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private bool manufacturerConfirmation;
        [Property] private int maxResolution;
        [Property] private bool maxResolutionIsValid;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private bool maxResolutionConfirmation;
        [Property] private string model;
        [Property] private bool modelIsValid;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private bool modelConfirmation;
        [Property] private string networkProtocolVersion;
        [Property] private bool networkProtocolVersionIsValid;
        [Property] private string serviceInfo;
        [Property] private string productVersion;
        [Property] private bool productVersionIsValid;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private bool productVersionConfirmation;
        [Property] private LsServiceType type;
        [Property] private bool typeIsValid;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private bool typeConfirmation;
        [Property] private bool isValid;
        [Property, PropertyCallMethod(nameof(HandleOldImplementationAccepted))] private string typeLabel;
        [Property] private bool typeLabelIsValid;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private string invalidLabel;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private bool isExpired;
        [Property] private string additionalInfo;
        [Property] private string serialNo;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private int productionMonth;
        [Property, PropertyCallMethod(nameof(SetIsValid))] private int productionYear;
        [Property] private DateTime homologationDate;
        [Property] private string homologationNumber;
        [Property] private BpsType bpsType;

        public bool Is4Wheel => Type == LsServiceType.PlateBrake4;

        public bool IsPlateTester => Type is LsServiceType.PlateBrake2 or LsServiceType.PlateBrake4;

        /// <summary>
        /// A device counts as connected whenever DLoc is non-empty, and Reset clears DLoc.
        /// </summary>
        public bool IsConnected => !string.IsNullOrEmpty(DLoc);

        public bool Special => IsSpecial();

        /// <summary>
        /// The DateTime constructor throws for a month outside 1 to 12 or a year outside 1 to 9999,
        /// including the default 0, so read this only after those ranges hold.
        /// </summary>
        public DateTime ProductionDate => new(ProductionYear, ProductionMonth, 1);

        /// <summary>
        /// True only for one manufacturer, model and product version combination, and only while
        /// the clock is before a fixed cutoff, so the result can change without any property
        /// changing.
        /// </summary>
        private bool IsSpecial()
        {
            if (Manufacturer == "MAHA")
            {
                if (Model == "C_MBT" && ProductVersion == "4.2.5")
                {
                    return DateTime.Now < new DateTime(2026, 12, 31);
                }
            }

            return false;
        }

        public void SetIsValid()
        {
            // An empty InvalidLabel never matches a non-empty TypeLabel, so in that case only
            // emptiness and expiry decide.
            TypeLabelIsValid = !string.IsNullOrEmpty(TypeLabel) && TypeLabel != InvalidLabel && !IsExpired;

            // The range tests short-circuit before ProductionDate is built, so month 13 or year 0
            // gives false instead of throwing; an in-range date such as year 2019 still fails the
            // cutoff.
            bool productionDateIsValid = ProductionYear is >= 1 and <= 9999 && ProductionMonth is >= 1 and <= 12
                && ProductionDate > new DateTime(2020, 1, 1);

            // Each paired check passes if it is valid or a user confirmed it; Id, network protocol
            // version and type label have no confirmation and must be valid.
            bool allValid = IdIsValid && (ManufacturerIsValid || ManufacturerConfirmation) && (ModelIsValid || ModelConfirmation) && (MaxResolutionIsValid || MaxResolutionConfirmation) && (GuidelineVersionIsValid || GuidelineVersionConfirmation) && (TypeIsValid || TypeConfirmation) && (ProductVersionIsValid || ProductVersionConfirmation) && NetworkProtocolVersionIsValid && TypeLabelIsValid;
            allValid &= productionDateIsValid;

            // && binds tighter than ||, so accepting an old implementation overrides every check
            // except the type label.
            IsValid = allValid || IsOldImplementationAccepted && TypeLabelIsValid;
        }

        public void Reset()
        {
            // Cleared through their properties, so the bound confirmation boxes are cleared too.
            InvalidLabel = string.Empty;
            GuidelineVersionConfirmation = false;
            ManufacturerConfirmation = false;
            MaxResolutionConfirmation = false;
            ModelConfirmation = false;
            ProductVersionConfirmation = false;
            TypeConfirmation = false;
            IsValid = false;
            // Setting TypeLabel runs SetIsValid and publishes the change event while later fields
            // still hold old values; the empty label makes TypeLabelIsValid false, so IsValid
            // stays false.
            TypeLabel = string.Empty;
            Id = string.Empty;
            Manufacturer = string.Empty;
            ManufacturerIsValid = false;
            MaxResolution = 0;
            MaxResolutionIsValid = false;
            NetworkProtocolVersion = string.Empty;
            NetworkProtocolVersionIsValid = false;
            Model = string.Empty;
            ModelIsValid = false;
            ProductVersion = string.Empty;
            ProductVersionIsValid = false;
            Type = LsServiceType.Unknown;
            TypeIsValid = false;
            GuidelineVersion = string.Empty;
            GuidelineVersionIsValid = false;
            Address = string.Empty;
            DLoc = string.Empty;
            IdIsValid = false;
            IsOldImplementation = false;
            IsOldImplementationAccepted = false;
            ServiceInfo = string.Empty;
            SerialNo = string.Empty;
            BpsType = BpsType.Unknown;
            HomologationNumber = string.Empty;
        }

        private void HandleOldImplementationAccepted()
        {
            // Recalculating first means subscribers receiving the event see the updated IsValid.
            SetIsValid();
            EventAggregator.Publish(new DutHasChangedEvent(this));
        }

        private void ResetDut()
        {
            Reset();
        }
    }
}
