/*
 * Compile-time string constants shared across the tool: application and settings file names,
 * accepted and outdated version strings, chart image names, server addresses and the schema file
 * names.
 */
namespace BELVORO.Data.Constants
{
    public static class Constants
    {
        // ====================================================================
        // Application Constants
        // ====================================================================
        public const string AppName = "WELVALIX-LiveStream-Validator";
        public const string Company = "CyneRa Software GmbH";
        public const string SettingsFile = "settings.json";
        public const string LogDir = "logs";
        /// <summary>
        /// Protocol versions use a two-digit dotted form, while the live-stream versions appear
        /// twice, as the padded form here and as the short form in the Xml constants below, e.g.
        /// 01.2 and 1.2.
        /// </summary>
        public const string ExpectedProtocolVersion2 = "02.00";
        public const string ExpectedProtocolVersion3 = "03.00";
        public const string OutdatedProtocolVersion1 = "01.75";
        public const string ExpectedLiveStreamVersion = "01.2";
        public const string OutdatedLiveStreamVersion10 = "01.0";
        public const string OutdatedLiveStreamVersion11 = "01.1";
        public const string ExpectedLiveStreamId = "LS";
        public const string XmlLiveStreamVersion = "1.2";
        public const string XmlLiveStreamVersion11 = "1.1";
        public const string XmlLiveStreamVersion10 = "1.0";
        public const string LiveStreamDId = "LIVESTREAM";

        // Image Paths
        public const string Chart2File = "chart2.png";
        public const string Chart3File = "chart3.png";
        /// <summary>
        /// Used with string.Format: an argument of 2 gives chart2.png, the same value as
        /// Chart2File.
        /// </summary>
        public const string ChartFile = "chart{0}.png"; // Format string

        // URLs
        public const string DownloadServer = "https://validator.example";
        /// <summary>
        /// This URL is not derived from DownloadServer, so it does not follow a change to it,
        /// unlike ReleaseNotesUrl, which a constant interpolated string builds from DownloadServer
        /// at compile time.
        /// </summary>
        public const string DatabaseInfoUrl = "https://validator.example/database-info.json";
        public const string ReleaseNotesUrl = $"{DownloadServer}/lvs-release-notes.txt";

        // File Names
        public const string LiveStreamSchema11 = "livestream11.xsd";
        public const string LiveStreamSchema11Left = "livestream11left.xsd";
        public const string LiveStreamSchema11Right = "livestream11right.xsd";
        public const string LiveStreamSchema11Plate = "livestream11plate.xsd";
        public const string LiveStreamSchema11PlateLeft = "livestream11plateleft.xsd";
        public const string LiveStreamSchema11PlateRight = "livestream11plateright.xsd";
        public const string LiveStreamSchema12 = "livestream12.xsd";
        public const string LiveStreamSchema12Plate = "livestream12plate.xsd";
        public const string LiveStreamSchema12Left = "livestream12left.xsd";
        public const string LiveStreamSchema12Right = "livestream12right.xsd";
    }
}
