/*
 * Records which kinds of measured values have appeared in a live packet stream and keeps the
 * received packets in an observable collection. Add sets flags by matching substrings in a value
 * name and then stores the packet. Reset clears every flag and empties the collection.
 * GetValueNames turns the flags into a bracketed summary. MvvmGen generates change-notifying
 * public properties from the private fields, and the code always writes through those properties.
 * Packets is never created here, so it must be assigned before Reset or Add runs.
 */
using BELVORO.Data.Model;
using MvvmGen;
using MvvmGen.Events;
using MvvmGen.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    public partial class LiveStreamPackets : ViewModelBase
    {
        [Property]
        private bool hasBrakeforce;
        [Property]
        private bool hasSlip;
        [Property]
        private bool hasSpeed;
        [Property]
        private bool hasPedalforce;
        [Property]
        private bool hasAxleWeight;
        [Property]
        private bool hasWheelWeight;
        [Property]
        private bool hasPressurePm;
        [Property]
        private bool hasPressurePz;

        /// <summary>
        /// A name containing "pressure_pz2" also contains "pressure_pz", so setting any of these
        /// numbered flags also sets HasPressurePz.
        /// </summary>
        [Property]
        private bool hasPressurePz2;
        [Property]
        private bool hasPressurePz3;
        [Property]
        private bool hasPressurePz4;
        [Property]
        private bool hasPressurePz5;
        [Property]
        private bool hasPressurePz6;
        [Property]
        private bool hasPressurePz7;
        [Property]
        private bool hasPressurePz8;
        [Property]
        private bool hasPressurePz9;
        
        /// <summary>
        /// Set by Add once any of the ten pressure flags is true. Only Reset clears it.
        /// </summary>
        [Property]
        private bool hasAnyPressure;
        /// <summary>
        /// Filled by Add and emptied by Reset. Nothing in this class assigns it.
        /// </summary>
        [Property]
        private ObservableCollection<LiveStreamPacket> packets;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Clears every flag, including the derived HasAnyPressure. Packets.Clear throws if the
            // collection was never assigned.
            HasAxleWeight = false;
            HasBrakeforce = false;
            HasPedalforce = false;
            HasPressurePm = false;
            HasPressurePz = false;
            HasPressurePz2 = false;
            HasPressurePz3 = false;
            HasPressurePz4 = false;
            HasPressurePz5 = false;
            HasPressurePz6 = false;
            HasPressurePz7 = false;
            HasPressurePz8 = false;
            HasPressurePz9 = false;
            HasAnyPressure = false;
            HasSlip = false;
            HasSpeed = false;
            HasWheelWeight = false;
            Packets.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string name, LiveStreamPacket packet)
        {
            // The checks are independent, case-sensitive substring tests, so one name can set
            // several flags. For example, "pressure_pz3" sets both HasPressurePz and
            // HasPressurePz3. Flags are only ever set to true here.
            if (name.Contains("axle_weight"))
                HasAxleWeight = true;
            if (name.Contains("pedalforce"))
                HasPedalforce = true;
            if (name.Contains("brakeforce"))
                HasBrakeforce = true;
            if (name.Contains("slip"))
                HasSlip = true;
            if (name.Contains("wheel_weight"))
                HasWheelWeight = true;
            if (name.Contains("speed"))
                HasSpeed = true;
            if (name.Contains("pressure_pm"))
                HasPressurePm = true;
            if (name.Contains("pressure_pz"))
                HasPressurePz = true;
            if (name.Contains("pressure_pz2"))
                HasPressurePz2 = true;
            if (name.Contains("pressure_pz3"))
                HasPressurePz3 = true;
            if (name.Contains("pressure_pz4"))
                HasPressurePz4 = true;
            if (name.Contains("pressure_pz5"))
                HasPressurePz5 = true;
            if (name.Contains("pressure_pz6"))
                HasPressurePz6 = true;
            if (name.Contains("pressure_pz7"))
                HasPressurePz7 = true;
            if (name.Contains("pressure_pz8"))
                HasPressurePz8 = true;
            if (name.Contains("pressure_pz9"))
                HasPressurePz9 = true;

            // Recomputed from all pressure flags on each call, but never set back to false.
            if (HasPressurePm || HasPressurePz || HasPressurePz2 || HasPressurePz3 || HasPressurePz4
                || HasPressurePz5 || HasPressurePz6 || HasPressurePz7 || HasPressurePz8 || HasPressurePz9)
                HasAnyPressure = true;

            // The flags above are updated even when no packet is given, so a name alone is enough
            // to record a value kind.
            if (packet == null)
                return;

            // Any exception from the add is discarded, including one caused by an unassigned
            // collection. In that case the packet is not stored, but the flag changes remain.
            try
            {
                Packets.Add(packet);
            }
            catch (Exception)
            { /* ignore */ }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValueNames()
        {
            // The output order is fixed by the order of these checks, not by the order in which
            // values arrived.
            string ret = string.Empty;
            if (HasBrakeforce)
                ret += "brakeforce, ";
            if (HasSpeed)
                ret += "speed, ";
            if (HasSlip)
                ret += "slip, ";
            if (HasPedalforce)
                ret += "pedalforce, ";
            if (HasAxleWeight)
                ret += "axle_weight, ";
            if (HasWheelWeight)
                ret += "wheel_weight, ";
            if (HasPressurePm)
                ret += "pressure_pm, ";
            if (HasPressurePz)
                ret += "pressure_pz, ";
            if (HasPressurePz2)
                ret += "pressure_pz2, ";
            if (HasPressurePz3)
                ret += "pressure_pz3, ";
            if (HasPressurePz4)
                ret += "pressure_pz4, ";
            if (HasPressurePz5)
                ret += "pressure_pz5, ";
            if (HasPressurePz6)
                ret += "pressure_pz6, ";
            if (HasPressurePz7)
                ret += "pressure_pz7, ";
            if (HasPressurePz8)
                ret += "pressure_pz8, ";
            if (HasPressurePz9)
                ret += "pressure_pz9, ";

            // Removes the trailing ", " and adds angle brackets. For example, with speed and slip
            // set, "speed, slip, " (13 characters) becomes "<speed, slip>". If no flag is set, the
            // result is "<?>".
            if (ret.Length > 2)
                ret = "<" + ret.Substring(0, ret.Length - 2) + ">";
            else
                ret = "<?>";

            return ret;
        }
    }
}
