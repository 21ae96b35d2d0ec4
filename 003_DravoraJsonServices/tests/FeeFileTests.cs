/*
 * Checks the fee file readers and the writer. A fee scale that FeeScaleReader reads and
 * FeeScaleWriter writes back must match the input text exactly. FeeScaleReader must reject
 * malformed lines with fixed messages, and FeeInformation must look up flags by the full code, by
 * the four-digit code, and by the code with a count.
 */
using System;
using System.IO;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeScales.Serialization;
using Xunit;

namespace Dravora.JsonServices.Tests
{
    public class FeeFileTests
    {
        [Fact]
        public void FeeScaleWriterWritesWhatFeeScaleReaderReads()
        {
            // Also under a decimal comma, with fractional steps and escaped characters in descriptions.
            var text = File.ReadAllText(Path.Combine(JsonServicesFixture.DataPath, "2023-04-01.nhfx")).Replace("\r\n", "\n")
                + "S:0402,2,1,12.5,10,2,7.25,5.8|Scaling\nI:0301,2~1,51.45,22.81|Bridge ^^- one~2,50,15|Bridge ^! two\n";
            // The text uses decimal points, so the round trip matches only if reading and writing
            // do not follow the thread's comma culture.
            JsonServicesFixture.InCommaDecimalCulture(() =>
            {
                var feeScale = new FeeScaleReader().Read(new StringReader(text));
                var writer = new StringWriter {NewLine = "\n"};
                new FeeScaleWriter().Write(writer, feeScale);
                Assert.Equal(text, writer.ToString());
            });
        }

        [Theory]
        [InlineData("X:0101,1,1|x", "Unknown fee code type 'X'.")]
        [InlineData("M0101,1,1,1|x", "Expected ':' in second position of line 'M0101,1,1,1|x'.")]
        [InlineData("M:0101,1,1|x", "Serialization input should have 4 comma-separated fields but has 3.")]
        public void FeeScaleReaderRejectsABadLine(string line, string message)
        {
            // The first line is a valid header, so the error comes from the second line.
            var error = Assert.Throws<ArgumentException>(() => new FeeScaleReader().Read(new StringReader("2023-04-01,1.00,1.00\n" + line)));
            Assert.Equal(message, error.Message);
        }

        [Fact]
        public void FeeInformationFallsBackToTheFourDigitCodeAndTheCodeWithItsCount()
        {
            var information = new FeeInformation(new StringReader("12,1\n1234,9F\n567802,400"));
            // 123405 has no entry of its own, so it falls back to its first four digits, 1234, and
            // gets 0x9F.
            Assert.Equal((FeeFlags)0x9F, information.GetFlags("123405"));
            // The entry 12 matches the code 0012.
            Assert.Equal(FeeFlags.TeethRequired, information.GetFlags("0012"));
            Assert.Equal(FeeFlags.None, information.GetFlags("5678"));
            // 567802 is the code 5678 with count 02, so its flags apply only when the count 2 is
            // passed. With no count, or count 3, there are no flags.
            Assert.Equal(FeeFlags.UseCount, information.GetFlags("5678", 2));
            Assert.Equal(FeeFlags.None, information.GetFlags("5678", 3));
        }

        [Fact]
        public void FeeInformationRefusesABadFileAndAnEmptyOne()
        {
            // A line with three fields is refused when the file is read. An empty file is
            // accepted, but a lookup on it throws.
            Assert.Throws<InvalidDataException>(() => new FeeInformation(new StringReader("1234,1,2")));
            Assert.Throws<InvalidOperationException>(() => new FeeInformation(new StringReader("")).GetFlags("1234"));
        }
    }
}
