/*
 * Lets the user pick .wma files, reads each one fully into memory as a Ringtone, and shows them in
 * the Files list. On Button_Click it serializes that list to UTF-8 XML, copies the embedded .xap
 * package to the current directory, and adds the XML to it as Ringtones.xml. It then clears the
 * list and opens Explorer at that folder. The tones collection is the shared state: it is bound at
 * Loaded, filled by btnBrowse_Click, read by buildXmlFile and emptied after a package is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Xml;
using System.Reflection;
using System.Diagnostics;
using System.Text;

namespace TaltaLia.RingtoneInstaller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Name of the package written to the current directory; it matches the tail of the
        /// embedded resource name used in Button_Click.
        /// </summary>
        internal const string XAPFILENAME = "TaltaLia.Ringtones.xap";
        
        /// <summary>
        /// Bound to the Files list, so each Add and the Clear after packaging show up in the
        /// window.
        /// </summary>
        ObservableCollection<Ringtone> tones = new ObservableCollection<Ringtone>();
        OpenFileDialog ofd;
        
        public MainWindow()
        {
            InitializeComponent();
            Loaded += (sender, args) =>
                          {
                              // Assigned in Loaded, after the XAML has created the Files control.
                              Files.ItemsSource = tones;
                          };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Built from whatever tones holds now; an empty list still serializes as an empty list
            // element.
            var xml = buildXmlFile();
            // The returned stream is still open, and ZipFile updates that same file.
            var file = createStreamFromResource(Assembly.GetExecutingAssembly().GetManifestResourceStream("TaltaLia.RingtoneInstaller.TaltaLia.Ringtones.xap"));
            
            if(file != null)
            {
               using(ZipFile zip = new ZipFile(file))
               {
                   // The added entry is written into the package only when CommitUpdate runs.
                   zip.BeginUpdate();
                   var source = new CustomStaticDataSource();
                   source.SetStream(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
                   zip.Add( source, "Ringtones.xml");
                   zip.CommitUpdate();
                   file.Close();
               }
                
                
                MessageBox.Show("You're done.  Now you need to deploy the TaltaLia.Ringtones.xap file to the device.\nPlease use the XAP Deployer tool from MSFT for the time being.");
                // Emptying the list means the next package starts with no ringtones.
                tones.Clear();
                Process.Start("explorer.exe", Environment.CurrentDirectory);
            }
            
        }

        private void btnQuit_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private FileStream createStreamFromResource(Stream file)
        {
            var directory = Environment.CurrentDirectory;
            // FileMode.Create replaces any package left by an earlier run in the same folder.
            var stream = new FileStream(string.Format("{0}\\{1}", directory, XAPFILENAME), FileMode.Create);
            // The int cast limits the copy to resources whose Length fits in an int.
            stream.Write(getFileContentsFromStream(file),0, (int)file.Length );
            return stream;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            ofd = new OpenFileDialog();
            ofd.DefaultExt = "Audio Files|*.wma";
            ofd.Filter = "Audio Files|*.wma";
            ofd.Multiselect = true;
            if(ofd.ShowDialog().HasValue)
            {
                // OpenFiles and SafeFileNames follow the same selection order, so index i pairs
                // each stream with its name without folder.
                var manyfiles = ofd.OpenFiles();
                var files = ofd.SafeFileNames;
                for(int i=0;i<files.Length;i++)
                {
                    tones.Add(new Ringtone { FileName = files[i], FileContents = getFileContentsFromStream(manyfiles[i]) });
                    manyfiles[i].Close();
                }
                
            }
        }

        private byte[] getFileContentsFromStream(Stream file)
        {
            // The buffer is sized from Length, so the stream must report its length.
            var result = new byte[file.Length];
            file.Read(result, 0, (int)file.Length);
            return result;
        }

        private string buildXmlFile()
        {
            var serializer = new XmlSerializer(typeof (List<Ringtone>));
            var sb = new StringBuilder();
            // The writer reports UTF-8, so the XML declaration names utf-8 instead of
            // StringWriter's UTF-16.
            var writer = new XmlTextWriter(new StringWriterWithEncoding(sb, Encoding.UTF8));
            serializer.Serialize(writer, tones.ToList());
            return sb.ToString();
            
        }
    }

    /// <summary>
    /// XmlSerializer writes FileContents as base64 text inside Ringtones.xml.
    /// </summary>
    public class Ringtone
    {
        public string FileName { get; set; }
        public byte[] FileContents { get; set; }
    }

    public class Ringtones : List<Ringtone>
    {
    }
}
