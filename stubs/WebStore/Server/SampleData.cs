/* Stand-in for the store server's data: the sample store is read from the XML files in stubs/WebStore/Data,
   embedded in the Melreza.WebStore.Client assembly. */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Melreza.WebStore.Client.Server
{
    public static class SampleData
    {
        /// <summary>
        /// The id of a sample record, derived from its kind and code so that the data files can refer to each other by code.
        /// </summary>
        public static Guid Id(string kind, string code)
        {
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(kind + ":" + code)));
        }

        /// <summary>
        /// Loads a data file (for instance "Store.xml") embedded from stubs/WebStore/Data.
        /// </summary>
        public static XDocument Load(string fileName)
        {
            using (Stream stream = typeof(SampleData).Assembly.GetManifestResourceStream(fileName))
            {
                if (stream == null)
                    throw new FileNotFoundException("Sample data file not embedded", fileName);
                return XDocument.Load(stream);
            }
        }
    }
}
