/*
 * Tracks which measurement series are switched on for a chart and builds the y-axis caption from
 * them. MvvmGen generates a public property for each flag field. Setting a flag calls OnChanged,
 * which rebuilds YAxisDescription and raises Changed. Most flags also raise PropertyChanged for
 * the derived axis property they feed. The caption is only built once ResourceLoader is set,
 * because the localized labels come from it.
 */
using System;
using System.Text;

using BELVORO.Data.Interfaces;
using MvvmGen;

namespace BELVORO.Data.ViewModel
{
    [MvvmGen.ViewModel]
    public partial class ShowInChart
    {
        /// <summary>
        /// Each flag's generated setter calls the listed methods. The OnPropertyChanged argument
        /// names the derived axis property that depends on this flag, so bindings to that property
        /// refresh too.
        /// </summary>
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"WeightAxis\"")]
        [PropertyCallMethod("OnChanged")]
        [Property]
        private bool axleWeight;

        [Property]
        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"WeightAxis\"")]
        private bool axleWeightRear;

        /// <summary>
        /// Brake force has no derived axis property, so it only triggers OnChanged. It still adds
        /// its own label to the caption.
        /// </summary>
        [PropertyCallMethod("OnChanged")]
        [Property]
        private bool brakeForce;

        [Property]
        [PropertyCallMethod("OnChanged")]
        private bool brakeForceRear;

        /// <summary>
        /// Like brake force, pedal force only calls OnChanged and feeds no axis property.
        /// </summary>
        [PropertyCallMethod("OnChanged")]
        [Property]
        private bool pedalForce;

        [Property]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        [PropertyCallMethod("OnChanged")]
        private bool pressurePm;

        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        [Property]
        [PropertyCallMethod("OnChanged")]
        private bool pressurePz;

        [Property]
        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        private bool pressurePz2;

        [PropertyCallMethod("OnChanged")]
        [Property]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        private bool pressurePz3;

        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        [PropertyCallMethod("OnChanged")]
        [Property]
        private bool pressurePz4;

        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        [Property]
        private bool pressurePz5;

        [Property]
        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        private bool pressurePz6;

        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        [PropertyCallMethod("OnChanged")]
        [Property]
        private bool pressurePz7;

        [PropertyCallMethod("OnChanged")]
        [Property]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        private bool pressurePz8;

        [Property]
        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"PressureAxis\"")]
        private bool pressurePz9;

        [Property]
        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"SlipAxis\"")]
        private bool slip;

        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"SpeedAxis\"")]
        [PropertyCallMethod("OnChanged")]
        [Property]
        private bool speed;

        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"SlipAxis\"")]
        [PropertyCallMethod("OnChanged")]
        [Property]
        private bool slipRear;

        [Property]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"SpeedAxis\"")]
        [PropertyCallMethod("OnChanged")]
        private bool speedRear;

        [Property]
        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"WeightAxis\"")]
        private bool wheelWeight;

        [Property]
        [PropertyCallMethod("OnChanged")]
        [PropertyCallMethod("OnPropertyChanged", MethodArgs = "\"WeightAxis\"")]
        private bool wheelWeightRear;

        /// <summary>
        /// Comma-separated caption written by SetYAxisDescription. It stays null until a loader is
        /// assigned and a rebuild runs.
        /// </summary>
        [Property]
        private string? yAxisDescription;

        private IResourceLoader? resourceLoader;

        /// <summary>
        /// True when any of the ten pressure flags is on. It is computed on every read, so the
        /// flags' setters raise PropertyChanged for it explicitly.
        /// </summary>
        public bool PressureAxis => PressurePm || PressurePz || PressurePz2 || PressurePz3 || PressurePz4 || PressurePz5 || PressurePz6 || PressurePz7 || PressurePz8 || PressurePz9;

        public bool WeightAxis => AxleWeight || AxleWeightRear || WheelWeight || WheelWeightRear;

        public bool SpeedAxis => Speed || SpeedRear;

        public bool SlipAxis => Slip || SlipRear;

        /// <summary>
        /// Raised from OnChanged after the caption has been rebuilt.
        /// </summary>
        public event EventHandler? Changed;

        public IResourceLoader? ResourceLoader
        {
            get => resourceLoader;
            set
            {
                resourceLoader = value;

                // Assigning null keeps the previous caption. A non-null loader rebuilds it at
                // once, so flags set before the loader existed are reflected.
                if (resourceLoader is null)
                    return;

                this.SetYAxisDescription();
            }
        }

        private void OnChanged()
        {
            // The caption is rebuilt before Changed fires so handlers read the current
            // YAxisDescription.
            this.SetYAxisDescription();

            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        private void SetYAxisDescription()
        {
            string axisDescriptions;

            // Without a loader no labels can be fetched, so the existing caption is left as it is.
            if (ResourceLoader is null)
                return;

            // Each selected group appends ", " plus its label in a fixed order: brake force, slip,
            // speed, pressure, pedal force. Front and rear flags share one label.
            axisDescriptions = (BrakeForce || BrakeForceRear) is false ? string.Empty : ", " + ResourceLoader.GetString("YAxisBrakeforce");

            axisDescriptions = SlipAxis is false ? axisDescriptions : axisDescriptions + ", " + ResourceLoader.GetString("YAxisSlip");

            axisDescriptions = SpeedAxis is false ? axisDescriptions : axisDescriptions + ", " + ResourceLoader.GetString("YAxisSpeed");

            axisDescriptions = PressureAxis is false ? axisDescriptions : axisDescriptions + ", " + ResourceLoader.GetString("YAxisPressure");

            axisDescriptions = PedalForce is false ? axisDescriptions : axisDescriptions + ", " + ResourceLoader.GetString("YAxisPedalforce");

            // Drops the leading separator. With brake force and speed on, the string is ", B, S"
            // and becomes "B, S". With nothing on, the string is empty and the caption becomes
            // empty.
            if (axisDescriptions.Length > 2)
                this.YAxisDescription = axisDescriptions[2..];
            else
                this.YAxisDescription = string.Empty;
        }

        private void SwitchOnDefaults()
        {
            // Each assignment goes through the generated setter, so each one can rebuild the
            // caption and raise Changed on its own.
            this.BrakeForce = true;
            this.Slip = true;
            this.Speed = true;
            // The explicit rebuild makes the caption reflect the defaults even if no setter
            // reached OnChanged.
            this.SetYAxisDescription();
        }
    }
}
