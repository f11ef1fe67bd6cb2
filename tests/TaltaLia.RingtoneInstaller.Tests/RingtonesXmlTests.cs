/*
 * Serializes a list of Ringtone objects the way the installer builds Ringtones.xml and checks the
 * result. The XML must carry a utf-8 declaration and deserialize back with the same file names and
 * bytes. A second test pins down the writer's default encoding.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Xunit;

namespace TaltaLia.RingtoneInstaller.Tests
{
    /// <summary>
    /// The Install job's Ringtones.xml, built the way MainWindow.buildXmlFile builds it.
    /// </summary>
    public class RingtonesXmlTests
    {
        [Fact]
        public void ListedTonesSerializeAsUtf8XmlAndReadBack()
        {
            var tones = new List<Ringtone>
            {
                new Ringtone { FileName = "one.wma", FileContents = new byte[] { 1, 2, 3 } },
                new Ringtone { FileName = "two.wma", FileContents = new byte[] { 0, 255, 9, 8 } }
            };
            var serializer = new XmlSerializer(typeof(List<Ringtone>));
            var sb = new StringBuilder();
            // XmlTextWriter takes the declaration's encoding from the TextWriter it wraps, so
            // passing UTF8 here is what makes the declaration say utf-8.
            var writer = new XmlTextWriter(new StringWriterWithEncoding(sb, Encoding.UTF8));
            serializer.Serialize(writer, tones);
            var xml = sb.ToString();

            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
            var read = (List<Ringtone>)serializer.Deserialize(new StringReader(xml));
            Assert.Equal(new[] { "one.wma", "two.wma" }, read.ConvertAll(t => t.FileName));
            // XmlSerializer writes byte arrays as base64, so values such as 0 and 255 must come
            // back unchanged.
            Assert.Equal(tones[0].FileContents, read[0].FileContents);
            Assert.Equal(tones[1].FileContents, read[1].FileContents);
        }

        [Fact]
        public void WriterWithoutEncodingReportsUtf16()
        {
            // Without an encoding argument, the writer is expected to report utf-16, the encoding
            // declared for in-memory strings.
            Assert.Equal("utf-16", new StringWriterWithEncoding(new StringBuilder()).Encoding.WebName);
        }
    }
}
