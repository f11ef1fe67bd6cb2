/*
 * Copies the embedded package resource to a temporary file and adds a Ringtones.xml entry through
 * CustomStaticDataSource inside a ZipFile update. It then reopens the file by path to check that a
 * packaged entry survived and that the new entry holds the exact bytes given. The temporary folder
 * is deleted in finally, whether or not the asserts pass.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace TaltaLia.RingtoneInstaller.Tests
{
    /// <summary>
    /// The Install job's package, written the way MainWindow.Button_Click writes it.
    /// </summary>
    public class PackageTests
    {
        [Fact]
        public void InstallCopiesEmbeddedPackageAndAddsRingtonesXml()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "TaltaLia.Ringtones.xap");
            var xml = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><ArrayOfRingtone />");
            try
            {
                var resource = typeof(Ringtone).Assembly.GetManifestResourceStream("TaltaLia.RingtoneInstaller.TaltaLia.Ringtones.xap");
                var file = new FileStream(path, FileMode.Create);
                resource.CopyTo(file);
                // The archive is opened on the same FileStream the resource was just copied into,
                // so the update works on those copied bytes.
                using (ZipFile zip = new ZipFile(file))
                {
                    zip.BeginUpdate();
                    var source = new CustomStaticDataSource();
                    // SetStream rewinds the MemoryStream to position 0, so the entry gets all of
                    // xml.
                    source.SetStream(new MemoryStream(xml));
                    zip.Add(source, "Ringtones.xml");
                    zip.CommitUpdate();
                    // The file is closed only after CommitUpdate, so the reopen by path below
                    // reads the finished archive.
                    file.Close();
                }

                using (var zip = new ZipFile(path))
                {
                    // StandIn.txt comes from the embedded package, so finding it shows that adding
                    // an entry kept the copied contents.
                    Assert.NotNull(zip.GetEntry("StandIn.txt"));
                    var written = new MemoryStream();
                    zip.GetInputStream(zip.GetEntry("Ringtones.xml")).CopyTo(written);
                    Assert.Equal(xml, written.ToArray());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
