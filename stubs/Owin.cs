// Stand-in for Owin's IAppBuilder and OWIN's System.Web host, which at ASP.NET start calls
// Configuration(IAppBuilder) on the class named Startup.
using System;
using System.Linq;
using System.Web;

[assembly: PreApplicationStartMethod(typeof(Owin.AppBuilder), "Start")]

namespace Owin
{
    public interface IAppBuilder
    {
    }

    public class AppBuilder : IAppBuilder
    {
        public static void Start()
        {
            var startup = typeof(AppBuilder).Assembly.GetTypes().First(t => t.Name == "Startup");
            startup.GetMethod("Configuration").Invoke(Activator.CreateInstance(startup), new object[] { new AppBuilder() });
        }
    }
}
