// Plain stand-in of the GameSparks service's content server (stubs/GameSparks): the asset bundles the items' catalogue
// names (Items.json's url3d) and the shop's product pictures (Shop.json's assetbundlePath) are served over HTTP on this
// machine (localhost, a free port, started when the catalogue or the shop's products are first asked for). A bundle named there answers with a few bytes (the engine stand-in takes any asset out of a bundle
// as a blank placeholder); any other path is not found.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameSparks.Core
{
    internal static class ContentServer
    {
        static string url;

        internal static string Url
        {
            get
            {
                if (url == null) Start();
                return url;
            }
        }

        static void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new HttpListener();
            server.Prefixes.Add("http://localhost:" + port + "/");
            server.Start();
            url = "http://localhost:" + port + "/";
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = server.GetContext();
                    string path = context.Request.Url.AbsolutePath.TrimStart('/');
                    byte[] bundle = Encoding.UTF8.GetBytes(path);
                    context.Response.StatusCode = Bundles().Contains(path) ? 200 : 404;
                    if (context.Response.StatusCode == 200) context.Response.OutputStream.Write(bundle, 0, bundle.Length);
                    context.Response.Close();
                }
            });
        }

        // the bundles the catalogue and the shop name
        static IEnumerable<string> Bundles()
        {
            IDictionary<string, object> json = GameSparksService.Data("Items.json");
            var products = (IDictionary<string, object>)GameSparksService.Data("Shop.json")["products"];
            return new[] { "items", "boardPieces", "tables" }.SelectMany(key => (List<object>)json[key])
                .Select(item => (string)((IDictionary<string, object>)((IDictionary<string, object>)item)["itemDef"])["url3d"])
                .Concat(products.Values.SelectMany(list => (List<object>)list).Select(product => (string)((IDictionary<string, object>)product)["assetbundlePath"]));
        }
    }
}
