/*
 * Extends StringWriter so that its Encoding property returns a chosen encoding instead of the base
 * one. Writers such as XmlTextWriter read that property when they write the XML declaration. Every
 * base constructor is mirrored, with and without an Encoding argument.
 */
using System;
using System.IO;
using System.Text;

namespace TaltaLia.RingtoneInstaller
{
    public class StringWriterWithEncoding : StringWriter
    {
        /// <summary>
        /// Stays null when a constructor without an Encoding is used, and the getter then falls
        /// back.
        /// </summary>
        private Encoding _encoding;

        public StringWriterWithEncoding()
        {
        }

        public StringWriterWithEncoding(IFormatProvider formatProvider)
            : base(formatProvider)
        {
        }

        public StringWriterWithEncoding(StringBuilder sb)
            : base(sb)
        {
        }

        public StringWriterWithEncoding(StringBuilder sb, IFormatProvider formatProvider)
            : base(sb, formatProvider)
        {
        }

        public StringWriterWithEncoding(Encoding encoding)
        {
            _encoding = encoding;
        }

        public StringWriterWithEncoding(IFormatProvider formatProvider, Encoding encoding)
            : base(formatProvider)
        {
            _encoding = encoding;
        }

        public StringWriterWithEncoding(StringBuilder sb, Encoding encoding)
            : base(sb)
        {
            _encoding = encoding;
        }

        public StringWriterWithEncoding(StringBuilder sb, IFormatProvider formatProvider, Encoding encoding)
            : base(sb, formatProvider)
        {
            _encoding = encoding;
        }

        /// <summary>
        /// This only changes the encoding that is reported; the text still goes into the
        /// StringBuilder as a .NET string.
        /// </summary>
        public override Encoding Encoding
        {
            get
            {
                if (_encoding != null)
                {
                    return _encoding;
                }
                return base.Encoding;
            }
        }
    }
}
