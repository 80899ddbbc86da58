using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;
using BELVORO.Data.Model;
using BELVORO.Data.Parser;
using BELVORO.Data.Provider;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BELVORO.Data.Tests;

public class SettingsTests
{
    [Fact]
    public async Task SettingsAreSavedAndReadBack_MissingOrCorruptFileGivesDefaults()
    {
        var provider = new SettingsProvider(NullLogger<SettingsProvider>.Instance);
        var file = Path.Combine(Path.GetTempPath(), $"settings-{Guid.NewGuid()}.json");
        try
        {
            await provider.SaveSettingsAsync(new Settings { FirstName = "Erika", City = "Köln", Language = Language.German, DatabaseVersion = 7, IsLicensed = true }, file);
            Assert.Contains("\"firstName\"", File.ReadAllText(file));

            var read = provider.ReadSettings(file);
            Assert.Equal(("Erika", "Köln", Language.German, 7), (read.FirstName, read.City, read.Language, read.DatabaseVersion));
            Assert.Equal("de-DE", read.GetCulture());
            // The licence state comes from this run's validation only, never from the file.
            Assert.False(read.IsLicensed);

            var target = new Settings();
            target.Update(await provider.ReadSettingsAsync(file));
            Assert.Equal("Erika", target.FirstName);

            File.WriteAllText(file, "{ not json");
            Assert.Equal(string.Empty, provider.ReadSettings(file).FirstName);
            Assert.Equal(string.Empty, (await provider.ReadSettingsAsync(file)).FirstName);
            Assert.Equal(0, provider.ReadSettings(file + ".missing").DatabaseVersion);
        }
        finally
        {
            File.Delete(file);
        }
    }
}

public class PacketTests
{
    static readonly string SchemaPath = Path.Combine(AppContext.BaseDirectory, "Schemas");

    public static string Packet(int no = 1, string sides = "<left><brakeforce>1.5</brakeforce><slip>2</slip><speed>5.2</speed></left><right><brakeforce>1.4</brakeforce><slip>1</slip><speed></speed></right>") =>
        $"<livestream version=\"1.2\"><data><no>{no}</no><type>BRAKE</type><axle>0</axle><time>{DateTime.Now:yyyy-MM-ddTHH:mm:ss}</time>" +
        $"<equipment><manufacturer>ACME</manufacturer><model>R1</model><version>2.0</version></equipment>{sides}</data></livestream>";

    [Fact]
    public void PacketIsValidatedAgainstItsSchemaAndParsed()
    {
        var validator = new SchemaValidator(SchemaPath);
        Assert.True(validator.ValidateSchema(false, false, Packet()), validator.Error);
        Assert.Equal(Wheels.Both, validator.Wheels);

        var packet = new LiveStreamParser().Parse(Packet(3));
        Assert.Equal(("1.2", 3, "BRAKE", "ACME"), (packet.Version, packet.Data!.No, packet.Data.Type, packet.Data.Equipment!.Manufacturer));
        Assert.Equal(1.5, packet.Data.Left!.Brakeforce);
        Assert.True(packet.Data.Left.SpeedIsValid);
        Assert.False(packet.Data.Right!.SpeedIsValid);

        Assert.True(validator.ValidateSchema(false, false, "<livestream version=\"1.2\"><error><value>-50</value></error></livestream>"));
        Assert.Equal(-50, new LiveStreamParser().ParseError("<livestream version=\"1.2\"><error><value>-50</value></error></livestream>").Error!.Value);
    }

    [Fact]
    public void OneSidedPacketIsValidatedAgainstItsSideSchema()
    {
        var validator = new SchemaValidator(SchemaPath);
        Assert.True(validator.ValidateSchema(false, false, Packet(sides: "<left><brakeforce>1</brakeforce><speed>3</speed></left>")), validator.Error);
        Assert.Equal(Wheels.Left, validator.Wheels);
        Assert.False(validator.ValidateSchema(false, false, Packet(sides: "<right><brakeforce>1</brakeforce></right>")));
        Assert.Equal(Wheels.Right, validator.Wheels);
    }

    [Fact]
    public void PacketWithWrongElementIsRejectedWithPositionAndElement()
    {
        var validator = new SchemaValidator(SchemaPath);
        var wrong = Packet().Replace("<slip>2</slip>", "<grip>2</grip>");
        Assert.False(validator.ValidateSchema(false, false, wrong));
        Assert.Contains("grip", validator.Error);

        var parser = new LiveStreamParser();
        Assert.Null(parser.Parse(Packet().Replace("<no>1</no>", "<no>x</no>")));
        Assert.NotEmpty(parser.ErrorElement);
        Assert.True(parser.ErrorPosition > 0);
        Assert.NotEmpty(parser.ErrorMessage);

        var headerParser = new LiveStreamHeaderParser();
        Assert.Null(headerParser.Parse("<livestream version=\"1.2\"><data><axle>front</axle></data></livestream>"));
        Assert.NotEmpty(headerParser.ErrorMessage);
    }
}
