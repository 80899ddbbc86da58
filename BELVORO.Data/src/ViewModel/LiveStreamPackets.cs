/*
 * Tracks which measurement channels a live stream has delivered and keeps the delivered packets.
 * Add sets a flag for each channel name found in the source string and appends the packet. Reset
 * clears the flags and the packets for a new stream. GetValueNames turns the flags into a
 * bracketed, comma-separated label. MvvmGen turns each [Property] field into a property that
 * raises change notifications, so bound views see the flags change.
 */
using BELVORO.Data.Model;
using MvvmGen;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace BELVORO.Data.ViewModel
{
    [ViewModel]
    public partial class LiveStreamPackets
    {
        /// <summary>
        /// Each channel flag becomes true the first time Add sees its name and stays true until
        /// Reset. A later packet never clears it.
        /// </summary>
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
        /// Derived in Add from the Pm and Pz flags rather than set from a source name. Only Reset
        /// turns it back to false.
        /// </summary>
        [Property]
        private bool hasAnyPressure;

        [Property]
        private ObservableCollection<LiveStreamPacket> packets = new();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            HasBrakeforce = false;
            HasSlip = false;
            HasSpeed = false;
            HasPedalforce = false;
            HasWheelWeight = false;
            HasAxleWeight = false;
            HasPressurePz = false;
            HasPressurePz9 = false;
            HasPressurePz2 = false;
            HasPressurePz3 = false;
            HasPressurePz4 = false;
            HasPressurePz5 = false;
            HasPressurePz6 = false;
            HasPressurePz7 = false;
            HasPressurePz8 = false;
            HasPressurePm = false;
            HasAnyPressure = false;
            Packets.Clear();
        }

        /// <summary>
        /// measureSource must not be null, since Contains is called on it directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string measureSource, LiveStreamPacket packet)
        {
            // The checks are independent substring tests, so one source string can set several
            // flags.
            if (measureSource.Contains("axle_weight"))
                HasAxleWeight = true;
            if (measureSource.Contains("pedalforce"))
                HasPedalforce = true;
            if (measureSource.Contains("brakeforce"))
                HasBrakeforce = true;
            if (measureSource.Contains("slip"))
                HasSlip = true;
            if (measureSource.Contains("wheel_weight"))
                HasWheelWeight = true;
            if (measureSource.Contains("speed"))
                HasSpeed = true;
            if (measureSource.Contains("pressure_pm"))
                HasPressurePm = true;
            // "pressure_pz" is also a substring of "pressure_pz2" through "pressure_pz9". A source
            // such as "pressure_pz3" therefore sets both HasPressurePz and HasPressurePz3.
            if (measureSource.Contains("pressure_pz"))
                HasPressurePz = true;
            if (measureSource.Contains("pressure_pz2"))
                HasPressurePz2 = true;
            if (measureSource.Contains("pressure_pz3"))
                HasPressurePz3 = true;
            if (measureSource.Contains("pressure_pz4"))
                HasPressurePz4 = true;
            if (measureSource.Contains("pressure_pz5"))
                HasPressurePz5 = true;
            if (measureSource.Contains("pressure_pz6"))
                HasPressurePz6 = true;
            if (measureSource.Contains("pressure_pz7"))
                HasPressurePz7 = true;
            if (measureSource.Contains("pressure_pz8"))
                HasPressurePz8 = true;
            if (measureSource.Contains("pressure_pz9"))
                HasPressurePz9 = true;

            // Checked after every Add, so the flag turns true as soon as any pressure channel has
            // appeared.
            if ((HasPressurePz || HasPressurePz2 || HasPressurePz3 || HasPressurePz4 ||
                HasPressurePz5 || HasPressurePz6 || HasPressurePz7 || HasPressurePz8 || HasPressurePz9 || HasPressurePm))
                HasAnyPressure = true;

            // A null packet still records its channel flags but adds nothing to Packets.
            if(packet is not null)
            {
                try
                {
                    // Any exception from the collection is discarded. When that happens the flags
                    // set above stay true even though the packet was not stored.
                    Packets.Add(packet);

                } catch(Exception ex) { }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValueNames()
        {
            string text = string.Empty;

            // Names appear in this fixed order, whatever order the channels arrived in.
            if (HasBrakeforce)
                text += "brakeforce, ";
            if (HasSpeed)
                text += "speed, ";
            if (HasSlip)
                text += "slip, ";
            if (HasPedalforce)
                text += "pedalforce, ";
            if (HasAxleWeight)
                text += "axle_weight, ";
            if (HasWheelWeight)
                text += "wheel_weight, ";
            if (HasPressurePm)
                text += "pressure_pm, ";
            if (HasPressurePz)
                text += "pressure_pz, ";
            if (HasPressurePz2)
                text += "pressure_pz2, ";
            if (HasPressurePz3)
                text += "pressure_pz3, ";
            if (HasPressurePz4)
                text += "pressure_pz4, ";
            if (HasPressurePz5)
                text += "pressure_pz5, ";
            if (HasPressurePz6)
                text += "pressure_pz6, ";
            if (HasPressurePz7)
                text += "pressure_pz7, ";
            if (HasPressurePz8)
                text += "pressure_pz8, ";
            if (HasPressurePz9)
                text += "pressure_pz9, ";

            // Trims the trailing ", " and adds angle brackets. For example, with brakeforce and
            // speed set, "brakeforce, speed, " becomes "<brakeforce, speed>". With no flags set,
            // the text is empty and the result is "<?>".
            if (text.Length > 2)
                text = "<" + text.Substring(0, text.Length - 2) + ">";
            else
                text = "<?>";

            return text;
        }
    }
}
