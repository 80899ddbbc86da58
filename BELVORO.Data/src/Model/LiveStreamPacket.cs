/*
 * One live-stream packet as the DUT sends it, read with XmlSerializer:
 *   <livestream version="1.2">
 *     <data><no>1</no><type>BRAKE</type><axle>0</axle><time>...</time>
 *       <equipment><manufacturer/><model/><version/></equipment>
 *       <axle_weight/><pedalforce/>
 *       <left><brakeforce/><slip/><speed/><wheel_weight/></left><right>...</right>
 *     </data>
 *   </livestream>
 * A reply to a command carries <error><value>n</value></error> instead of data (LivestreamError).
 * Packet number 0 marks the last packet of a run; an empty speed element is an empty speed value.
 */
using System.Globalization;
using System.Xml.Serialization;

namespace BELVORO.Data.Model
{
    [XmlRoot("livestream")]
    public class LiveStreamPacket
    {
        [XmlAttribute("version")]
        public string? Version { get; set; }

        [XmlElement("data")]
        public Data? Data { get; set; }

        /// <summary>
        /// The running count of the packet within a run, set by the receiver.
        /// </summary>
        [XmlIgnore]
        public int RunningNumber { get; set; }

        /// <summary>
        /// Gives the packet empty data, so that a view shows zeros before the first packet.
        /// </summary>
        public LiveStreamPacket Init()
        {
            Data = new Data { Left = new Values(), Right = new Values(), Equipment = new Equipment() };
            return this;
        }
    }

    public class Data
    {
        [XmlElement("no")]
        public int No { get; set; }

        [XmlElement("type")]
        public string? Type { get; set; }

        [XmlElement("axle")]
        public int Axle { get; set; }

        [XmlElement("time")]
        public DateTime Time { get; set; }

        [XmlElement("equipment")]
        public Equipment? Equipment { get; set; }

        [XmlElement("axle_weight")]
        public double AxleWeight { get; set; }

        [XmlElement("pedalforce")]
        public double Pedalforce { get; set; }

        [XmlElement("left")]
        public Values? Left { get; set; }

        [XmlElement("right")]
        public Values? Right { get; set; }
    }

    public class Equipment
    {
        [XmlElement("manufacturer")]
        public string? Manufacturer { get; set; }

        [XmlElement("model")]
        public string? Model { get; set; }

        [XmlElement("version")]
        public string? Version { get; set; }
    }

    public class Values
    {
        [XmlElement("brakeforce")]
        public double Brakeforce { get; set; }

        [XmlElement("slip")]
        public double Slip { get; set; }

        /// <summary>
        /// The speed as sent; empty when the DUT has no speed value.
        /// </summary>
        [XmlElement("speed")]
        public string? SpeedText
        {
            get => SpeedIsValid ? Speed.ToString(CultureInfo.InvariantCulture) : string.Empty;
            set
            {
                SpeedIsValid = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var speed);
                Speed = SpeedIsValid ? speed : 0.0;
            }
        }

        /// <summary>
        /// km/h; -1, -2 and -3 are codes of the guideline.
        /// </summary>
        [XmlIgnore]
        public double Speed { get; set; }

        [XmlIgnore]
        public bool SpeedIsValid { get; set; }

        [XmlElement("wheel_weight")]
        public double WheelWeight { get; set; }
    }

    /// <summary>
    /// The part of a packet that is read when the packet fails its schema.
    /// </summary>
    [XmlRoot("livestream")]
    public class LiveStreamPacketHeader
    {
        [XmlAttribute("version")]
        public string? Version { get; set; }

        [XmlElement("data")]
        public LiveStreamPacketHeaderData? Data { get; set; }
    }

    public class LiveStreamPacketHeaderData
    {
        [XmlElement("type")]
        public string? Type { get; set; }

        [XmlElement("axle")]
        public int Axle { get; set; }

        [XmlElement("equipment")]
        public Equipment? Equipment { get; set; }
    }

    [XmlRoot("livestream")]
    public class LivestreamError
    {
        [XmlElement("error")]
        public Error? Error { get; set; }
    }

    public class Error
    {
        [XmlElement("value")]
        public int Value { get; set; }
    }
}
