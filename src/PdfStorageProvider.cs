/*
 * Supplies a storage provider whose file storage wraps an in-memory copy of one PDF,
 * PdfRoot\test.pdf under the application root, whatever name is asked for. Directory storage is
 * refused. Each GetFileStorage call reads the file from disk again.
 */
using System.Web;
using System.Web.Http;
using System.Net.Http;
using System;
using System.Net.Http.Headers;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web.Hosting;
using System.Collections.Specialized;
using C1.Web.Api.Pdf;
using C1.Web.Api.Storage;
using PDFDemoService;

namespace PDFDemoService
{
    public class PdfStorageProvider : IStorageProvider
    {
        public IDirectoryStorage GetDirectoryStorage(string name, NameValueCollection args = null)
        {
            throw new NotSupportedException();
        }
        public IFileStorage GetFileStorage(string name, NameValueCollection args = null)
        {
            // The name and args are ignored, and every call gets a new stream.
            return new StreamFileStorage(GetPdfFile());
        }
        private MemoryStream GetPdfFile()
        {
            using (var fs = File.OpenRead(Path.Combine(HttpRuntime.AppDomainAppPath, @"PdfRoot\test.pdf")))
            {
                var ms = new MemoryStream();
                ms.SetLength(fs.Length);
                // One Read may return fewer bytes than asked, so the loop keeps filling the
                // stream's own buffer (sized by SetLength) until Read returns zero.
                for (int read = 0, n; (n = fs.Read(ms.GetBuffer(), read, (int)fs.Length - read)) > 0; read += n) { }
                // The loop writes into the buffer directly, so Position is still zero and readers
                // start at the first byte.
                return ms;
            }

        }
    }
}
