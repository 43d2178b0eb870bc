// Stands in for the ECM server: the REST/JSON service the NORDALIN.Ecm client talks to, with its
// OAuth sign-in (discovery, sign-in page, token). It listens on 127.0.0.1 and keeps its repository
// in a folder: repository.json (documents, versions, folders, links, definitions, link types,
// catalogue values, users) and content/<version id> (the files).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EcmServer
{
    public class EcmServer : IDisposable
    {
        /// <summary>
        /// A new repository: a root folder, the document definitions and the link types the
        /// program looks for, and the user running the server.
        /// </summary>
        private const string NewRepository = @"{ 'Next': 20, 'Items': {
            'fA1': { 'Id': 'fA1', 'Type': 'folder', 'Name': 'Documents' },
            'dotdA9': { 'Id': 'dotdA9', 'Type': 'definition', 'InternalName': 'document' },
            'dotdA10': { 'Id': 'dotdA10', 'Type': 'definition', 'InternalName': 'redact:type:finaldoc' },
            'dotdA11': { 'Id': 'dotdA11', 'Type': 'definition', 'InternalName': 'redact:type:auditdoc' },
            'dotdA12': { 'Id': 'dotdA12', 'Type': 'definition', 'InternalName': 'redact:type:workingdoc' },
            'dotdA13': { 'Id': 'dotdA13', 'Type': 'definition', 'InternalName': 'redact:type:reportdoc' },
            'dotdA14': { 'Id': 'dotdA14', 'Type': 'definition', 'InternalName': 'redact:type:projectdoc' },
            'dotfA15': { 'Id': 'dotfA15', 'Type': 'definition', 'InternalName': 'file' },
            'dsltA7': { 'Id': 'dsltA7', 'Type': 'linktype', 'Name': 'Redact project' },
            'dsltA8': { 'Id': 'dsltA8', 'Type': 'linktype', 'Name': 'Rendition' },
            'dsltA10': { 'Id': 'dsltA10', 'Type': 'linktype', 'Name': 'Redact output' } } }";

        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();
        private readonly JObject _repository;
        private readonly Dictionary<string, string> _accessTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _codes = new Dictionary<string, string>();

        public EcmServer(string folder, int port)
        {
            _folder = folder;
            Url = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(Url + "/");
            Directory.CreateDirectory(Path.Combine(folder, "content"));
            var path = Path.Combine(folder, "repository.json");
            if (File.Exists(path))
            {
                _repository = JObject.Parse(File.ReadAllText(path));
                return;
            }
            _repository = JObject.Parse(NewRepository);
            Add("user", "uA", new JObject { ["Name"] = Environment.UserName, ["_Login"] = Environment.UserName });
            Save();
        }

        public string Url { get; }

        private JObject Items => (JObject)_repository["Items"];

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return; // The listener was closed.
            }
            lock (_listener)
            {
                try
                {
                    Handle(context);
                }
                catch (Exception)
                {
                    // The client went away before the answer.
                }
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>
        /// Adds a local file as a new document in the root folder (or in the folder or file given),
        /// uploaded by the first user.
        /// </summary>
        public string Import(string filePath, string parentId = "fA1")
        {
            var query = new NameValueCollection { ["name"] = Path.GetFileNameWithoutExtension(filePath), ["extension"] = Path.GetExtension(filePath).TrimStart('.') };
            var user = Items.Values().First(i => (string)i["Type"] == "user");
            return (string)Upload(Item(parentId), query, File.ReadAllBytes(filePath), (JObject)user)["Id"];
        }

        /// <summary>
        /// Adds a file (a record, id q…) in the root folder; the documents imported into it are its inputs.
        /// </summary>
        public string AddFile(string name) => (string)Add("file", "qA", new JObject { ["Name"] = name, ["Parent"] = Ref("fA1"), ["Definition"] = Ref("dotfA15") })["Id"];

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            object result;
            try
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                var path = request.Url.AbsolutePath.Trim('/');
                result = path.StartsWith("api/")
                    ? Api(request.HttpMethod, path.Split('/'), request.QueryString, body.ToArray(), User(request), request.Headers["If-Match"])
                    : SignIn(request, path, Encoding.UTF8.GetString(body.ToArray()), response);
                if (request.HttpMethod != "GET")
                    Save();
            }
            catch (HttpError ex)
            {
                response.StatusCode = ex.Status;
                result = ex.Message;
            }
            catch (Exception ex)
            {
                response.StatusCode = ex is KeyNotFoundException ? 404 : 400;
                result = ex.Message;
            }
            var bytes = result as byte[] ?? Encoding.UTF8.GetBytes(result is string text ? text : JsonConvert.SerializeObject(result));
            response.ContentType = result is JToken ? "application/json" : result is byte[] ? "application/octet-stream" : "text/html";
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        /// <summary>
        /// The OAuth discovery, sign-in page and token requests.
        /// </summary>
        private object SignIn(HttpListenerRequest request, string path, string body, HttpListenerResponse response)
        {
            var form = HttpUtility.ParseQueryString(body);
            switch ($"{request.HttpMethod} {path}")
            {
                case "GET auth/oidc/authorise":
                    return new JObject { ["auth-server-url"] = $"{Url}/auth", ["realm"] = "ecm" };

                case "GET auth/realms/ecm/protocol/openid-connect/auth":
                case "POST auth/realms/ecm/protocol/openid-connect/auth":
                    var user = request.HttpMethod == "POST" ? FindUser(form["username"], form["password"]) : null;
                    if (user == null)
                        return "<html><body><form method='post'>User name <input name='username'/> Password <input name='password' type='password'/>" +
                            "<input type='submit' value='Sign in'/></form></body></html>";
                    var code = Guid.NewGuid().ToString("N");
                    _codes[code] = (string)user["Id"];
                    response.Redirect($"{Url}/auth/realms/ecm/protocol/openid-connect/oauth/oob?code={code}");
                    return "";

                case "GET auth/realms/ecm/protocol/openid-connect/oauth/oob":
                    return "<html><body>Signed in.</body></html>";

                case "POST auth/realms/ecm/protocol/openid-connect/token":
                    var grants = form["grant_type"] == "authorization_code" ? _codes : _refreshTokens;
                    var key = form["grant_type"] == "authorization_code" ? form["code"] : form["refresh_token"];
                    if (key == null || !grants.TryGetValue(key, out var userId))
                        throw new HttpError(400, "invalid_grant");
                    grants.Remove(key);
                    var tokens = new JObject { ["access_token"] = Guid.NewGuid().ToString("N"), ["refresh_token"] = Guid.NewGuid().ToString("N"), ["token_type"] = "bearer" };
                    _accessTokens[(string)tokens["access_token"]] = userId;
                    _refreshTokens[(string)tokens["refresh_token"]] = userId;
                    return tokens;
            }
            throw new HttpError(404, "Not found");
        }

        /// <summary>
        /// The signed-in user: Basic (user name and password), Bearer (an OAuth access token), or,
        /// with no credentials, Windows sign-in as the account of that name on this machine.
        /// </summary>
        private JObject User(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"] ?? "";
            JObject user = null;
            if (header.StartsWith("Basic "))
            {
                var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
                user = FindUser(credentials[0], credentials[1]);
            }
            else if (header.StartsWith("Bearer "))
                user = _accessTokens.TryGetValue(header.Substring(7), out var id) ? Item(id) : null;
            else if (header == "")
                user = Items.Values().OfType<JObject>().FirstOrDefault(i => (string)i["Type"] == "user" && (string)i["_Login"] == Environment.UserName);
            return user ?? throw new HttpError(401, "Not signed in");
        }

        private JObject FindUser(string login, string password) =>
            Items.Values().OfType<JObject>().FirstOrDefault(i => (string)i["Type"] == "user" && (string)i["_Login"] == login && (string)i["_Password"] == password);

        private object Api(string method, string[] path, NameValueCollection query, byte[] body, JObject user, string etag)
        {
            var kind = path[1];
            var id = path.Length > 2 ? path[2] : null;
            var route = $"{method} {kind}{(id == null ? "" : "/id")}{(path.Length > 3 ? "/" + path[3] : "")}";
            switch (route)
            {
                case "GET users/id" when id == "me":
                    return Public(user);

                case "GET definitions":
                case "GET linktypes":
                    return new JArray(Items.Values().Where(i => (string)i["Type"] == kind.TrimEnd('s')).Select(i => Public((JObject)i)));

                case "GET folders/id/children":
                case "GET files/id/children":
                    Item(id);
                    return new JArray(Items.Values().Where(i => (string)i["Parent"]?["Id"] == id).Select(i => Ref((string)i["Id"])));

                case "GET documents/id/links":
                case "GET files/id/links":
                    return Links(Item(id));

                case "PUT files/id/links":
                    return SetLinks(Item(id, "file"), etag, JArray.Parse(Encoding.UTF8.GetString(body)));

                case "GET documents/id/renditions":
                    return new JArray(Items.Values().Where(i => (string)i["Type"] == "rendition" && (string)i["Source"]?["Id"] == id).Select(i => Public((JObject)i)));

                case "GET files/id/catalogue":
                case "GET electronicobjects/id/catalogue":
                    return Item(id)["_Catalogue"] ?? new JArray();

                case "PUT electronicobjects/id/catalogue":
                    Item(id, "electronicobject")["_Catalogue"] = JArray.Parse(Encoding.UTF8.GetString(body));
                    return new JObject();

                case "GET documents/id/content":
                    return File.ReadAllBytes(ContentPath((string)Item(id, "document")["LatestOpenableVersion"]["Id"]));

                case "GET renditions/id/content":
                    return File.ReadAllBytes(ContentPath(Item(id, "rendition")["Id"].ToString()));

                case "POST folders/id/documents":
                    return Upload(Item(id), query, body, user);

                case "POST documents/id/draft":
                    return Public(Lock(Item(id, "document"), query["reason"], user));

                case "DELETE documents/id/draft":
                    var locked = Item(id, "document");
                    Items.Remove((string)locked["_Draft"] ?? throw new HttpError(404, "The document has no draft version"));
                    Unlock(locked);
                    return new JObject();

                case "PUT versions/id/content":
                    return Release(Item(id, "version"), query, body, user);

                case "POST documents/id/move":
                    var moved = Item(id, "document");
                    moved["Parent"] = Ref(Item(query["folder"], "folder")["Id"].ToString());
                    return Touch(moved);

                case "POST folders/id/folders":
                    return Add("folder", "fA", new JObject { ["Name"] = query["name"], ["Parent"] = Ref(Item(id, "folder")["Id"].ToString()) });

                case "GET aliases/id":
                case "GET documents/id":
                case "GET folders/id":
                case "GET files/id":
                case "GET electronicobjects/id":
                case "GET definitions/id":
                case "GET fields/id":
                case "GET users/id":
                    return Public(Item(id, kind == "aliases" ? "alias" : kind.TrimEnd('s')));
            }
            throw new HttpError(404, $"No such request: {route}");
        }

        /// <summary>
        /// A new document with its first version; linkto links it to another document.
        /// </summary>
        private JObject Upload(JObject parent, NameValueCollection query, byte[] content, JObject user)
        {
            var linkTo = string.IsNullOrEmpty(query["linkto"]) ? null : Item(query["linkto"], "document");
            if (linkTo != null)
                Item(query["linktype"], "linktype");
            var document = Add("document", "dA", new JObject
            {
                ["Name"] = query["name"],
                ["Definition"] = Ref(string.IsNullOrEmpty(query["definition"]) ? "dotdA9" : Item(query["definition"], "definition")["Id"].ToString()),
                ["Parent"] = Ref((string)parent["Id"]),
                ["DateCreated"] = DateTime.UtcNow,
                ["CreatedBy"] = Ref((string)user["Id"]),
                ["CurrentVersionNumber"] = 0,
            });
            Release(Lock(document, "Created", user), query, content, user);
            if (linkTo != null)
                AddLink(document, linkTo, query["linktype"], null);
            return Public(document);
        }

        /// <summary>
        /// Opens a draft version, the document's lock; an open draft refuses another.
        /// </summary>
        private JObject Lock(JObject document, string reason, JObject user)
        {
            if (document["_Draft"] != null)
                throw new HttpError(403, $"The document is locked by {Item((string)document["LockedBy"]["Id"])["Name"]}");
            var version = Add("version", "dvA", new JObject
            {
                ["Document"] = document["Id"],
                ["Revision"] = (int)document["CurrentVersionNumber"] + 1,
                ["State"] = "Draft",
                ["VersionLabel"] = reason,
                ["DateCreated"] = DateTime.UtcNow,
            });
            document["_Draft"] = version["Id"];
            document["LockedBy"] = Ref((string)user["Id"]);
            Touch(document);
            return version;
        }

        /// <summary>
        /// Stores the content of a draft version and makes it the document's latest version.
        /// </summary>
        private JObject Release(JObject version, NameValueCollection query, byte[] content, JObject user)
        {
            if ((string)version["State"] != "Draft")
                throw new HttpError(409, "The version is already released");
            File.WriteAllBytes(ContentPath((string)version["Id"]), content);
            version["State"] = bool.TryParse(query["publish"], out var publish) && publish ? "Published" : "Released";
            version["CorporateValue"] = bool.TryParse(query["corporate"], out var corporate) && corporate;
            version["Extension"] = query["extension"];
            var document = Item((string)version["Document"], "document");
            document["CurrentVersionNumber"] = version["Revision"];
            document["LatestOpenableVersion"] = Ref((string)version["Id"]);
            document["Extension"] = query["extension"];
            document["FileSize"] = content.Length;
            document["State"] = version["State"];
            document["DateUpdated"] = DateTime.UtcNow;
            document["UpdatedBy"] = Ref((string)user["Id"]);
            Unlock(document);
            return Public(version);
        }

        private void Unlock(JObject document)
        {
            document.Remove("_Draft");
            document.Remove("LockedBy");
            Touch(document);
        }

        /// <summary>
        /// Links of an item, each seen from the item: Source is the item, Target the other end.
        /// </summary>
        private JArray Links(JObject item)
        {
            var id = (string)item["Id"];
            return new JArray(Items.Values().Where(i => (string)i["Type"] == "link" && ((string)i["Source"]["Id"] == id || (string)i["Target"]["Id"] == id))
                .Select(i => new JObject
                {
                    ["Id"] = i["Id"],
                    ["Source"] = Ref(id),
                    ["Target"] = (string)i["Source"]["Id"] == id ? i["Target"] : i["Source"],
                    ["LinkType"] = i["LinkType"],
                    ["Note"] = i["Note"],
                }));
        }

        /// <summary>
        /// Replaces a file's links by the list sent: links without an id are added, links missing
        /// from the list removed. Refused when the file changed since its etag was read.
        /// </summary>
        private JArray SetLinks(JObject file, string etag, JArray links)
        {
            if (etag != (string)file["$etag"])
                throw new HttpError(412, "The file has changed");
            foreach (var link in Links(file).Where(l => !links.Any(n => (string)n["Id"] == (string)l["Id"])))
                Items.Remove((string)link["Id"]);
            foreach (var link in links.Where(l => string.IsNullOrEmpty((string)l["Id"])))
                AddLink(file, Item((string)link["Target"]["Id"]), (string)link["LinkType"]["Id"], (string)link["Note"]);
            Touch(file);
            return Links(file);
        }

        private void AddLink(JObject source, JObject target, string linkTypeId, string note)
        {
            var linkType = Item(linkTypeId, "linktype");
            Add("link", "dlA", new JObject
            {
                ["Source"] = Ref((string)source["Id"]),
                ["Target"] = Ref((string)target["Id"]),
                ["LinkType"] = new JObject { ["Id"] = linkType["Id"], ["Name"] = linkType["Name"] },
                ["Note"] = note,
            });
        }

        private JObject Add(string type, string prefix, JObject item)
        {
            var next = (int)_repository["Next"];
            _repository["Next"] = next + 1;
            item["Id"] = $"{prefix}{next}";
            item["Type"] = type;
            Items[$"{prefix}{next}"] = item;
            return Touch(item);
        }

        private static JObject Touch(JObject item)
        {
            item["$etag"] = Guid.NewGuid().ToString("N");
            return item;
        }

        private JObject Item(string id, string type = null)
        {
            var item = id == null ? null : (JObject)Items[id];
            if (item == null || (type != null && (string)item["Type"] != type))
                throw new HttpError(404, $"No {type ?? "item"} {id}");
            return item;
        }

        private JObject Ref(string id) => new JObject { ["Id"] = id, ["Type"] = Item(id)["Type"] };

        /// <summary>
        /// The item as sent to clients, without the server's own fields (names starting with _).
        /// </summary>
        private static JObject Public(JObject item) =>
            new JObject(item.Properties().Where(p => !p.Name.StartsWith("_")).Select(p => new JProperty(p.Name, p.Value)));

        private string ContentPath(string id) => Path.Combine(_folder, "content", id);

        private void Save() => File.WriteAllText(Path.Combine(_folder, "repository.json"), _repository.ToString());

        private class HttpError : Exception
        {
            public HttpError(int status, string message) : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }

        /// <summary>
        /// EcmServer.exe folder [port] [file ...]: serves the repository in folder on 127.0.0.1:port
        /// (8085 unless given), after adding the files as documents in the root folder.
        /// </summary>
        public static void Main(string[] args)
        {
            var server = new EcmServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8085);
            foreach (var file in args.Skip(2))
                Console.WriteLine($"{server.Import(file)}  {file}");
            server.Save();
            server.Start();
            Console.WriteLine($"ECM server stand-in at {server.Url}, repository in {args[0]}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
