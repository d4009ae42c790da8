using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Areas.HelpPage
{
    public static class HelpPageConfigurationExtensions
    {
        private const string SamplesKey = "MS_HelpPageSamples";

        /// <summary>
        /// Keeps the sample in the configuration for every API that uses that media type.
        /// </summary>
        public static void SetSampleForMediaType(this HttpConfiguration config, object sample, MediaTypeHeaderValue mediaType)
        {
            GetSamples(config)[mediaType.MediaType] = sample;
        }

        /// <summary>
        /// The samples kept so far, by media type.
        /// </summary>
        public static IDictionary<string, object> GetSamples(this HttpConfiguration config)
        {
            return (IDictionary<string, object>)config.Properties.GetOrAdd(SamplesKey, k => new Dictionary<string, object>());
        }
    }
}
