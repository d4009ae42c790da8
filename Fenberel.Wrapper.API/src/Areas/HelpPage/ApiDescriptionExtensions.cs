/*
 * Builds a readable identifier for a Web API description by joining its HTTP method, its route
 * path with the slashes turned into dashes and the braces removed, and the names of any
 * query-string keys.
 */
using System.Text;
using System.Web;
using System.Web.Http.Description;

namespace Fenberel.Wrapper.API.Areas.HelpPage
{
    public static class ApiDescriptionExtensions
    {
        public static string GetFriendlyId(this ApiDescription description)
        {
            string path = description.RelativePath;
            // Only the text before the first '?' is the path; anything after it is read as a query
            // whose values are dropped and whose keys are joined with underscores.
            string[] urlParts = path.Split('?');
            string localPath = urlParts[0];
            string queryKeyString = null;
            if (urlParts.Length > 1)
            {
                string query = urlParts[1];
                string[] queryKeys = HttpUtility.ParseQueryString(query).AllKeys;
                queryKeyString = string.Join("_", queryKeys);
            }

            StringBuilder friendlyPath = new StringBuilder();
            // For example, GET with "api/Values/{id}?page={page}" becomes
            // "GET-api-Values-id_page".
            friendlyPath.AppendFormat("{0}-{1}",
                description.HttpMethod.Method,
                localPath.Replace("/", "-").Replace("{", string.Empty).Replace("}", string.Empty));
            if (queryKeyString != null)
            {
                friendlyPath.AppendFormat("_{0}", queryKeyString.Replace('.', '-'));
            }

            return friendlyPath.ToString();
        }
    }
}
