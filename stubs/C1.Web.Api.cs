// Stand-in for the storage and PDF Web API services. PdfController renders nothing: it opens the
// document through the storage provider and answers its page count.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Http;
using Owin;

namespace C1.Web.Api.Storage
{
    public interface IDirectoryStorage { }

    public interface IFileStorage
    {
        Stream Read();
    }

    public interface IStorageProvider
    {
        IDirectoryStorage GetDirectoryStorage(string name, NameValueCollection args = null);
        IFileStorage GetFileStorage(string name, NameValueCollection args = null);
    }

    public class StreamFileStorage : IFileStorage
    {
        private readonly Stream stream;
        public StreamFileStorage(Stream stream) { this.stream = stream; }
        public Stream Read() { return stream; }
    }

    public static class StorageProviders
    {
        private static readonly Dictionary<string, IStorageProvider> providers = new Dictionary<string, IStorageProvider>();

        public static Dictionary<string, IStorageProvider> UseStorageProviders(this IAppBuilder app)
        {
            return providers;
        }

        // The path's first segment names the provider, the rest the file; the query string gives the args.
        internal static T Open<T>(HttpRequestMessage request, string path, Func<IStorageProvider, string, NameValueCollection, T> get)
        {
            var parts = path.Split(new[] { '/' }, 2);
            return get(providers[parts[0]], parts.Length > 1 ? parts[1] : "", HttpUtility.ParseQueryString(request.RequestUri.Query));
        }
    }

    public class StorageController : ApiController
    {
        [HttpGet, Route("api/storage/{*path}")]
        public HttpResponseMessage GetFile(string path)
        {
            var file = StorageProviders.Open(Request, path, (provider, name, args) => provider.GetFileStorage(name, args));
            return new HttpResponseMessage { Content = new StreamContent(file.Read()) };
        }

        [HttpGet, Route("api/storage/folder/{*path}")]
        public IDirectoryStorage GetFolder(string path)
        {
            return StorageProviders.Open(Request, path, (provider, name, args) => provider.GetDirectoryStorage(name, args));
        }
    }
}

namespace C1.Web.Api.Pdf
{
    using C1.Web.Api.Storage;

    public class PdfController : ApiController
    {
        [HttpGet, Route("api/pdf/{*path}")]
        public object GetPageCount(string path)
        {
            var file = StorageProviders.Open(Request, path, (provider, name, args) => provider.GetFileStorage(name, args));
            using (var reader = new StreamReader(file.Read()))
            {
                return new { PageCount = Regex.Matches(reader.ReadToEnd(), @"/Type\s*/Page\b").Count };
            }
        }
    }
}
