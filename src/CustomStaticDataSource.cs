using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace TaltaLia.RingtoneInstaller
{
    /// <summary>
    /// Hands a stream to ZipFile.Add as the contents of a new entry.
    /// </summary>
    public class CustomStaticDataSource : IStaticDataSource
    {
        private Stream _stream;

        /// <summary>
        /// Returns the stream given to SetStream, from its start.
        /// </summary>
        public Stream GetSource()
        {
            return _stream;
        }

        /// <summary>
        /// Sets the stream that GetSource hands back, rewound to its start.
        /// </summary>
        public void SetStream(Stream inputStream)
        {
            _stream = inputStream;
            _stream.Position = 0;
        }
    }
}
