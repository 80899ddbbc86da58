/*
 * Tracks a set of on/off flags for the measured series a chart should plot, and derives from them
 * which Y axes are needed and a comma-separated Y-axis caption. MvvmGen turns each flagged field
 * into a public notifying property. Through the attributes, every flag change runs OnChanged,
 * which rebuilds the caption and then raises Changed. Some flags also raise a change notice for
 * the axis property they feed. The caption can only be built once ResourceLoader is set, so
 * assigning it is what produces the first caption.
 */
using BELVORO.Data.Interfaces;
using MvvmGen;
using System;

namespace BELVORO.Data.ViewModel;

[ViewModel]
public partial class ShowInChart
{
    /// <summary>
    /// Weight flags notify WeightAxis because it is computed and has no setter of its own, but no
    /// weight flag adds text to the caption.
    /// </summary>
    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(WeightAxis)}\"")]
    private bool axleWeight;

    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(WeightAxis)}\"")]
    private bool axleWeightRear;

    /// <summary>
    /// Brake force has no axis property, so it triggers only OnChanged; it still adds the
    /// brake-force text to the caption.
    /// </summary>
    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    private bool brakeForce;

    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    private bool brakeForceRear;

    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    private bool pedalForce;

    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    private bool pressurePm;

    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    private bool pressurePz;

    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    private bool pressurePz2;

    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    private bool pressurePz3;

    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    private bool pressurePz4;

    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    private bool pressurePz5;

    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    private bool pressurePz6;

    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    private bool pressurePz7;

    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    private bool pressurePz8;

    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(PressureAxis)}\"")]
    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    private bool pressurePz9;

    [PropertyCallMethod(nameof(OnChanged))]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(SlipAxis)}\"")]
    [Property]
    private bool slip;

    [PropertyCallMethod(nameof(OnChanged))]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(SpeedAxis)}\"")]
    [Property]
    private bool speed;

    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(SlipAxis)}\"")]
    private bool slipRear;

    [PropertyCallMethod(nameof(OnChanged))]
    [Property]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(SpeedAxis)}\"")]
    private bool speedRear;

    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(WeightAxis)}\"")]
    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    private bool wheelWeight;

    [Property]
    [PropertyCallMethod(nameof(OnChanged))]
    [PropertyCallMethod(nameof(OnPropertyChanged), MethodArgs = $"\"{nameof(WeightAxis)}\"")]
    private bool wheelWeightRear;

    /// <summary>
    /// Stays null until a non-null ResourceLoader is assigned or a flag changes while a loader is
    /// present.
    /// </summary>
    [Property]
    private string yAxisDescription;

    private IResourceLoader resourceLoader;

    public IResourceLoader ResourceLoader
    {
        get => resourceLoader;
        // Assigning a loader rebuilds the caption right away from the current flags. Assigning
        // null keeps the last caption.
        set
        {
            resourceLoader = value;
            if (resourceLoader is not null)
            {
                SetYAxisDescription();
            }
        }
    }

    public bool PressureAxis
    {
        get
        {
            // True if any of the ten pressure flags is set; SetYAxisDescription uses this to add a
            // single pressure entry.
            if (PressurePz2 || PressurePz3 || PressurePz4 || PressurePz5 ||
                PressurePz6 || PressurePz7 || PressurePz8 || PressurePz9 || PressurePz || PressurePm)
                return true;

            return false;
        }
    }

    public bool WeightAxis
    {
        get
        {
            if (WheelWeight || WheelWeightRear || AxleWeight || AxleWeightRear) return true;

            return false;
        }
    }

    public bool SpeedAxis => Speed || SpeedRear;

    public bool SlipAxis => Slip || SlipRear;

    public event EventHandler Changed;

    /// <summary>
    /// The caption is rebuilt before Changed fires, so handlers reading YAxisDescription see text
    /// that matches the flags.
    /// </summary>
    private void OnChanged()
    {
        SetYAxisDescription();
        Changed?.Invoke(this, EventArgs.Empty);
    }

    private void SetYAxisDescription()
    {
        // Without a loader the localized texts can't be fetched, so the previous caption is kept
        // as it is.
        if (ResourceLoader is null) return;

        // Each active group adds ", text". For example, with BrakeForce and Speed set the label is
        // ", B, S", and dropping the first two characters gives "B, S". With no group set the
        // label stays empty and the caption becomes empty.
        string label = string.Empty;
        if (BrakeForce || BrakeForceRear) label += $", {ResourceLoader.GetString("YAxisBrakeforce")}";
        if (Slip || SlipRear) label += $", {ResourceLoader.GetString("YAxisSlip")}";
        if (Speed || SpeedRear) label += $", {ResourceLoader.GetString("YAxisSpeed")}";
        if (PressureAxis) label += $", {ResourceLoader.GetString("YAxisPressure")}";
        if (PedalForce) label += $", {ResourceLoader.GetString("YAxisPedalforce")}";

        YAxisDescription = label.Length > 2 ? label.Substring(2) : string.Empty;
    }

    /// <summary>
    /// Each assignment that changes a flag runs OnChanged and raises Changed. The final call also
    /// rebuilds the caption when all three flags were already set.
    /// </summary>
    private void PressureChartOn()
    {
        BrakeForce = true;
        Slip = true;
        Speed = true;
        SetYAxisDescription();
    }
}
