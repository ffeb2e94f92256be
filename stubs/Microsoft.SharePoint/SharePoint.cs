// Stand-in for SharePoint's server object model, the host that loads the web part, which can't be
// had here: only what src/ calls. The site is the running web application: its root web's URL is
// the request's application URL, a list is the folder of that title in the application's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace Microsoft.SharePoint
{
    public class SPContext
    {
        public static SPContext Current { get { return new SPContext(); } }
        public SPSite Site { get { return new SPSite(); } }
    }

    public class SPSite
    {
        public SPWeb RootWeb { get { return new SPWeb(); } }
    }

    public class SPWeb
    {
        public string Url
        {
            get
            {
                HttpRequest request = HttpContext.Current.Request;
                return (request.Url.GetLeftPart(UriPartial.Authority) + request.ApplicationPath).TrimEnd('/');
            }
        }

        public SPListCollection Lists { get { return new SPListCollection(); } }
    }

    public class SPListCollection
    {
        public SPList this[string title]
        {
            get
            {
                string path = Path.Combine(HttpRuntime.AppDomainAppPath, title);
                if (!Directory.Exists(path))
                    throw new ArgumentException("List does not exist: " + title);
                return new SPList { RootFolder = new SPFolder(path) };
            }
        }
    }

    public class SPList
    {
        public SPFolder RootFolder { get; internal set; }
    }

    public class SPFolder
    {
        private readonly string _path;

        internal SPFolder(string path)
        {
            _path = path;
        }

        public string Name { get { return Path.GetFileName(_path); } }

        public IEnumerable<SPFolder> SubFolders
        {
            get { return Directory.GetDirectories(_path).OrderBy(d => d, StringComparer.Ordinal).Select(d => new SPFolder(d)); }
        }
    }
}

namespace Microsoft.SharePoint.Utilities
{
    public static class SPUrlUtility
    {
        public static string CombineUrl(string baseUrlPath, string additionalNodes)
        {
            return baseUrlPath.TrimEnd('/') + "/" + additionalNodes.TrimStart('/');
        }
    }
}
