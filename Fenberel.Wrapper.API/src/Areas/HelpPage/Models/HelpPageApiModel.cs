using System.Collections.Generic;
using System.Web.Http.Description;

namespace Fenberel.Wrapper.API.Areas.HelpPage.Models
{
    /// <summary>
    /// What the help page of one API shows: the API and the samples kept for its media types.
    /// </summary>
    public class HelpPageApiModel
    {
        public ApiDescription ApiDescription { get; set; }

        public IDictionary<string, object> Samples { get; set; }
    }
}
