using System.Web.Mvc;
using System.Web.WebPages.Razor;

namespace Fenberel.Wrapper.API.Areas.HelpPage
{
    /// <summary>
    /// The Razor host of the help views (Views/Web.config). Mono serves no System.Web.Helpers
    /// assembly, so its namespace, imported by default, is dropped or no view compiles.
    /// </summary>
    public class HelpPageRazorHostFactory : MvcWebRazorHostFactory
    {
        public override WebPageRazorHost CreateHost(string virtualPath, string physicalPath)
        {
            WebPageRazorHost host = base.CreateHost(virtualPath, physicalPath);
            host.NamespaceImports.Remove("System.Web.Helpers");
            return host;
        }
    }
}
