/*
 * At OWIN startup, registers the PDF storage provider under the key "PdfRoot". It then replaces
 * the assemblies resolver so that Web API finds the controllers in the storage and PDF service
 * libraries. Attribute and conventional routes are mapped next, and the shared configuration is
 * initialized last.
 */
namespace PDFDemoService {

   using System.Web.Http;
   using System.Net.Http.Headers;
   using System.Web.Http.Dispatcher;
   using Owin;
   using C1.Web.Api.Pdf;
   using C1.Web.Api.Storage;

   public class Startup {
       /// <summary>
       /// Uses the global configuration, so these registrations apply to the application-wide Web
       /// API setup.
       /// </summary>
       private readonly HttpConfiguration config = GlobalConfiguration.Configuration;
 
       public void Configuration(IAppBuilder app) {
           app.UseStorageProviders().Add("PdfRoot", new PdfStorageProvider());
           RegisterRoutes(config);
           // Called after the resolver and routes are registered so that initialization sees them.
           config.EnsureInitialized();
       }

       private static void RegisterRoutes(HttpConfiguration config) {
           // Add the replacement for IAssembliesResolver and initialize the service
           config.Services.Replace(typeof(IAssembliesResolver), new CustomAssembliesResolver());
           config.MapHttpAttributeRoutes();   // AttributeRouting

           // Because id is optional, a route such as "api/pdf" matches as well as "api/pdf/5".
           config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });  // Other routing options
       }
   }

   // Custom assemblies resolvers:
   internal class CustomAssembliesResolver : DefaultAssembliesResolver {
       public override System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies() {
           System.Collections.Generic.ICollection<System.Reflection.Assembly> assemblies = base.GetAssemblies();
           // Storage service
           var asm = typeof(StorageController).Assembly;
           // Adds the library only if the base resolver has not already listed it, so it never
           // appears twice.
           if (!assemblies.Contains(asm)) {
               assemblies.Add(asm);
           }
           // Pdf service
           asm = typeof(PdfController).Assembly;
           if (!assemblies.Contains(asm)) {
               assemblies.Add(asm);
           }
           return assemblies;
       }
   }
}
