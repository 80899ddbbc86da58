/*
 * Holds the identity and check results of a device under test and derives one IsValid flag from
 * them. MvvmGen generates a public notifying property for each [Property] field. Setting a field
 * marked with PropertyCallMethod reruns SetIsValid or HandleOldImplementationAccepted, so IsValid
 * is recomputed without an explicit call. Each ...IsValid flag is not computed here. Most have a
 * matching ...Confirmation flag that can stand in for a failed check. Changes to TypeLabel or
 * IsOldImplementationAccepted also publish a DutHasChangedEvent through the injected event
 * aggregator.
 */
using MvvmGen;
using MvvmGen.Events;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    [Inject(typeof(IEventAggregator))]
    public partial class DeviceUnderTestViewModel
    {
        #region platform information

        [Property]
        string address;
        [Property] string deviceLocation;
        [Property] string id;
        [Property] bool idIsValid;

        [Property]
        string? guidelineVersion;
        [Property]
        bool guidelineVersionIsValid; 

        /// <summary>
        /// Setting a confirmation flag reruns SetIsValid, where it substitutes for
        /// GuidelineVersionIsValid.
        /// </summary>
        [Property]
        [PropertyCallMethod("SetIsValid")]
        bool guidelineVersionConfirmation;
        [Property]
        bool isOldImplementation;
        /// <summary>
        /// Accepting the old implementation reruns SetIsValid and publishes a change event. Once
        /// set, IsValid only needs TypeLabelIsValid.
        /// </summary>
        [Property]
        [PropertyCallMethod("HandleOldImplementationAccepted")]
        bool isOldImplementationAccepted;
        [Property]
        string? manufacturer;
        [Property] bool manufacturerIsValid;
        [Property]
        [PropertyCallMethod("SetIsValid")]
        bool manufacturerConfirmation;
        [Property] int maxResolution;
        [Property]
        bool maxResolutionIsValid;
        [Property]
        [PropertyCallMethod("SetIsValid")]
        bool maxResolutionConfirmation;
        [Property]
        string? model;
        [Property]
        bool modelIsValid;
        [Property]
        [PropertyCallMethod("SetIsValid")]
        bool modelConfirmation;
        [Property]
        string? networkProtocolVersion;
        [Property]
        bool networkProtocolVersionIsValid;
        [Property]
        string? serviceInfo;
        [Property]
        string? productVersion;
        [Property]
        bool productVersionIsValid;
        [Property]
        [PropertyCallMethod("SetIsValid")]
        bool productVersionConfirmation;
        [Property]
        Enums.LsServiceType type;
        [Property]
        bool typeIsValid;
        [Property]
        [PropertyCallMethod("SetIsValid")]
        bool typeConfirmation;
        [Property]
        bool isValid;

        /// <summary>
        /// A new label goes through HandleOldImplementationAccepted, so it publishes a change event
        /// as well as revalidating.
        /// </summary>
        [Property]
        [PropertyCallMethod("HandleOldImplementationAccepted")]
        private string typeLabel;
        [Property] private bool typeLabelIsValid;
        /// <summary>
        /// A TypeLabel equal to this value is rejected. If it is null, any non-empty label passes
        /// this test.
        /// </summary>
        [Property]
        [PropertyCallMethod("SetIsValid")]
        private string? invalidLabel;
        [Property]
        [PropertyCallMethod("SetIsValid")]
        private bool isExpired;
        [Property] string? expirationInfo;

        [Property]
        string? serialNo;
        [Property]
        [PropertyCallMethod("SetIsValid")]
        int productionMonth = 1;
        /// <summary>
        /// This default is next year, so a fresh instance already passes the production date test
        /// in SetIsValid.
        /// </summary>
        [Property]
        [PropertyCallMethod("SetIsValid")]
        int productionYear = DateTime.Now.Year + 1;
        public bool Is4Wheel
        {
            get
            {
                return Type == Enums.LsServiceType.PlateBrake4;
            }
        }
        public bool IsPlateTester
        {
            get
            {
                return Type is Enums.LsServiceType.PlateBrake2 or Enums.LsServiceType.Deceleration;
            }
        }

        /// <summary>
        /// A device counts as connected when it has a non-empty location, whatever Address holds.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return !string.IsNullOrEmpty(DeviceLocation);
            }
        }

        public bool Special
        {
            get
            {
                return CheckSpecial();
            }
        }

        /// <summary>
        /// DateTime throws ArgumentOutOfRangeException when ProductionMonth is outside 1 to 12.
        /// Because SetIsValid reads this property, that exception surfaces from the setters.
        /// </summary>
        public DateTime ProductionDate
        {
            get => new DateTime(ProductionYear, ProductionMonth, 1);
        }

        /// <summary>
        /// Needs exact, case-sensitive matches of manufacturer, model and product version, plus a
        /// current time before a fixed cutoff. A null or empty field gives false.
        /// </summary>
        private bool CheckSpecial()
        {
            if (!(Manufacturer == "MAHA"))
            {
                return false;
            }
            if (!(Model == "C_MBT"))
            {
                return false;
            }
            if (!(ProductVersion == "4.2.5"))
            {
                return false;
            }
            return DateTime.Now < new DateTime(2026, 12, 31);
        }
        #endregion platform information
        #region Methods
        /// <summary>
        /// The label check runs first because platformIsValid and the old-implementation branch
        /// both read TypeLabelIsValid.
        /// </summary>
        public void SetIsValid()
        {
            TypeLabelIsValid = !string.IsNullOrEmpty(TypeLabel) && TypeLabel != InvalidLabel && !IsExpired;
            bool productionDateIsValid = ProductionDate > new DateTime(2020, 1, 1);

            // For example, with all six paired flags false but their confirmations true, and Id,
            // network protocol and label valid, the platform is valid.
            bool platformIsValid = IdIsValid
                && (ManufacturerIsValid || ManufacturerConfirmation)
                && (ModelIsValid || ModelConfirmation)
                && (MaxResolutionIsValid || MaxResolutionConfirmation)
                && (GuidelineVersionIsValid || GuidelineVersionConfirmation)
                && (TypeIsValid || TypeConfirmation)
                && (ProductVersionIsValid || ProductVersionConfirmation)
                && NetworkProtocolVersionIsValid
                && TypeLabelIsValid;

            bool isValid2 = platformIsValid & productionDateIsValid;
            // The old-implementation path ignores every platform check and the production date.
            // For example, an accepted old device with label "X" that is not expired is valid.
            IsValid = isValid2 || (IsOldImplementationAccepted && TypeLabelIsValid);
        }/* SetIsValid*/
        /// <summary>
        /// Many of these setters trigger SetIsValid or the change event as they run. IsExpired,
        /// ExpirationInfo and the production month and year are left as they are.
        /// </summary>
        public void Reset()
        {
            InvalidLabel = string.Empty;
            GuidelineVersionConfirmation = false;
            ManufacturerConfirmation = false;
            MaxResolutionConfirmation = false;
            ModelConfirmation = false;
            ProductVersionConfirmation = false;
            TypeConfirmation = false;
            IsValid = false;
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
            Type = Enums.LsServiceType.Unknown;
            TypeIsValid = false;
            GuidelineVersion = string.Empty;
            GuidelineVersionIsValid = false;
            Address = string.Empty;
            DeviceLocation = string.Empty;
            IdIsValid = false;
            IsOldImplementation = false;
            IsOldImplementationAccepted = false;
            ServiceInfo = string.Empty;
            SerialNo = string.Empty;
        }/* Reset*/

        /// <summary>
        /// Revalidates before publishing, so subscribers see the updated IsValid.
        /// </summary>
        void HandleOldImplementationAccepted()
        {
            SetIsValid();
            EventAggregator.Publish(new Events.DutHasChangedEvent(this));
        }
        #endregion
    }
}
