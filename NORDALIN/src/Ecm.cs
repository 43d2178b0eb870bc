/*
 * Wraps one HttpClient whose base address is the server's api folder and whose default
 * Authorization header is set when the client is built and again on each OAuth sign-in. Reads go
 * through Get, which sends a GET and parses the JSON reply. Most writes block on the same Send
 * path, with Call adding parsing for those that return an id. Send is the one place where requests
 * are built, an etag is attached, an OAuth 401 triggers a single re-sign-in and resend, and any
 * other failing status becomes an EcmException. Dispose releases the client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OAuth;

namespace NORDALIN
{
    /// <summary>
    /// HTTP/JSON client of the ECM server (paths under {server}/api/). Reads are awaited; the calls
    /// that change documents (versions, uploads, moves, folders, links) block, as their callers
    /// expect. A refused request throws EcmException with the HTTP status.
    /// </summary>
    public class Ecm : IDisposable
    {
        /// <summary>
        /// Chooses the children path GetCollectionChildren reads: folders/{id}/children or
        /// files/{id}/children.
        /// </summary>
        public enum EcmCollectionType { FolderContents, InputContents }

        /// <summary>
        /// Shared by every request, so a header set here or by SignIn applies to all later calls,
        /// including a request that Send resends.
        /// </summary>
        private readonly HttpClient _client;
        /// <summary>
        /// Set only for OAuthImplicit; when it is non-null, Send may retry a 401 once.
        /// </summary>
        private readonly OAuthenticator _oauth;

        public Ecm(EcmParams ecmParams)
        {
            // The proxy is bypassed, and with Negotiate the handler supplies the process's Windows
            // credentials, since no header is set for that case below.
            var handler = new HttpClientHandler { UseProxy = false, UseDefaultCredentials = ecmParams.AuthType == EcmAuthType.Negotiate };
            _client = new HttpClient(handler) { BaseAddress = new Uri(ecmParams.ServerUrl.TrimEnd('/') + "/api/") };
            switch (ecmParams.AuthType)
            {
                case EcmAuthType.Basic:
                    // The header holds base64 of UTF-8 "user:password"; for example, "a:b" is sent
                    // as "Basic YTpi".
                    var credentials = $"{ecmParams.Credentials.UserName}:{ecmParams.Credentials.Password}";
                    _client.DefaultRequestHeaders.Authorization =
                        new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
                    break;

                case EcmAuthType.OAuthImplicit:
                    _oauth = new OAuthenticator(ecmParams.Product, ecmParams.ServerUrl, ecmParams.OAuthParams.ClientId);
                    // Signing in from the constructor means building an OAuth client can itself
                    // throw EcmException(401).
                    SignIn();
                    break;
            }
        }

        /// <summary>
        /// Gets an access token, from the refresh token when it is still good, otherwise through the
        /// sign-in page.
        /// </summary>
        private void SignIn()
        {
            // A failed or cancelled refresh is reported as status 401, so callers can handle it
            // like any refused request.
            if (!_oauth.RefreshTokens(true, 0, 800, 700, out var canceled))
                throw new EcmException(401, canceled ? "Sign-in was cancelled" : "Sign-in failed");
            // Only the access token is used; replacing the default header changes it for every
            // later request.
            _oauth.GetTokens(out _, out var accessToken);
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }

        public Task<EcmUser> GetCurrentUser() => Get<EcmUser>("users/me");
        public Task<EcmUser> GetUser(string id) => Get<EcmUser>($"users/{id}");
        public Task<EcmDocument> GetDocument(string id) => Get<EcmDocument>($"documents/{id}");
        public Task<EcmFolder> GetFolder(string id) => Get<EcmFolder>($"folders/{id}");
        public Task<EcmFile> GetFile(string id) => Get<EcmFile>($"files/{id}");
        public Task<EcmAlias> GetAlias(string id) => Get<EcmAlias>($"aliases/{id}");
        public Task<EcmElectronicObject> GetElectronicObject(string id) => Get<EcmElectronicObject>($"electronicobjects/{id}");
        public Task<List<EcmDefinition>> GetDefinitions() => Get<List<EcmDefinition>>("definitions");
        public Task<EcmDefinition> GetDefinition(string id) => Get<EcmDefinition>($"definitions/{id}");
        public Task<EcmField> GetField(string id) => Get<EcmField>($"fields/{id}");
        public Task<List<EcmLinkType>> GetLinkTypes() => Get<List<EcmLinkType>>("linktypes");
        public Task<List<EcmLink>> GetDocumentLinks(string documentId) => Get<List<EcmLink>>($"documents/{documentId}/links");
        public Task<List<EcmLink>> GetFileLinks(string fileId) => Get<List<EcmLink>>($"files/{fileId}/links");
        public Task<List<EcmRendition>> GetRenditions(string documentId) => Get<List<EcmRendition>>($"documents/{documentId}/renditions");
        public Task<List<EcmIdAndType>> GetFolderChildren(string folderId) => Get<List<EcmIdAndType>>($"folders/{folderId}/children");

        /// <summary>
        /// FolderContents uses the same path as GetFolderChildren.
        /// </summary>
        public Task<List<EcmIdAndType>> GetCollectionChildren(EcmCollectionType type, string id) =>
            Get<List<EcmIdAndType>>(type == EcmCollectionType.FolderContents ? $"folders/{id}/children" : $"files/{id}/children");

        public Task<List<EcmCatalogueValues>> GetFileCatalogueValues(string fileId) =>
            Get<List<EcmCatalogueValues>>($"files/{fileId}/catalogue");

        public Task<List<EcmCatalogueValues>> GetElectronicObjectCatalogueValues(string id) =>
            Get<List<EcmCatalogueValues>>($"electronicobjects/{id}/catalogue");

        /// <summary>
        /// Unlike the other writes, this one returns the Task, so the caller must await it to see
        /// an EcmException.
        /// </summary>
        public Task UpdateElectronicObjectCatalogueValues(string id, List<EcmCatalogueValues> values) =>
            Send(HttpMethod.Put, $"electronicobjects/{id}/catalogue", Json(values));

        /// <summary>
        /// Saves the latest released version as dir\fileName and returns that path.
        /// </summary>
        public Task<string> DownloadDocument(EcmDocument document, string dir, string fileName) =>
            Download($"documents/{document.Id}/content", dir, fileName);

        public Task<string> DownloadRendition(EcmRendition rendition, string dir, string fileName) =>
            Download($"renditions/{rendition.Id}/content", dir, fileName);

        /// <summary>
        /// Uploads a new document and returns its id.
        /// </summary>
        public string UploadDocument(EcmUploadDocumentParams uploadParams) => Upload(uploadParams, null).GetAwaiter().GetResult();

        /// <summary>
        /// Uploads each item as a new document linked to its document; a failed item is reported in
        /// its result and the others still go.
        /// </summary>
        public async Task<List<EcmBatchUploadResult>> UploadDocuments(EcmBatchUploadParams batchParams, Action<int, int> progress)
        {
            // One result per item, in the order of BatchItems.
            var results = new List<EcmBatchUploadResult>();
            foreach (var item in batchParams.BatchItems)
            {
                try
                {
                    // Item2 may be null, in which case the document is uploaded without a link.
                    results.Add(new EcmBatchUploadResult { Succeeded = true, NewDocumentId = await Upload(item.Item1, item.Item2).ConfigureAwait(false) });
                }
                catch (Exception ex)
                {
                    results.Add(new EcmBatchUploadResult { Exception = ex });
                }
                // Called after every item, failed or not, as (done, total). After
                // ConfigureAwait(false) it may run off the caller's synchronization context.
                progress(results.Count, batchParams.BatchItems.Count);
            }
            return results;
        }

        /// <summary>
        /// Opens a draft version, which locks the document until it is released or reverted; a
        /// document with an open draft refuses another (403). Returns the draft version id.
        /// </summary>
        public string CreateDocumentVersion(string documentId, string reason) =>
            Call<EcmVersion>(HttpMethod.Post, $"documents/{documentId}/draft?reason={Esc(reason)}").Id;

        /// <summary>
        /// Makes the file the content of the draft version and releases it as the latest version.
        /// </summary>
        public void ReleaseDocumentVersion(string versionId, EcmReleaseDocumentVersionParams versionParams) =>
            Send(HttpMethod.Put, $"versions/{versionId}/content?extension={Esc(Extension(versionParams.FilePath))}" +
                $"&publish={versionParams.Publish}&corporate={versionParams.CorporateValue}", File.ReadAllBytes(versionParams.FilePath))
                .GetAwaiter().GetResult();

        /// <summary>
        /// Discards the document's draft version, which unlocks it.
        /// </summary>
        public void RevertDocumentVersion(string documentId) =>
            Send(HttpMethod.Delete, $"documents/{documentId}/draft").GetAwaiter().GetResult();

        public void MoveDocument(string documentId, string folderId) =>
            Send(HttpMethod.Post, $"documents/{documentId}/move?folder={Esc(folderId)}").GetAwaiter().GetResult();

        /// <summary>
        /// The name is escaped, so "A&amp;B" goes out as name=A%26B and cannot break the query
        /// string.
        /// </summary>
        public string CreateFolder(string name, string parentId) =>
            Call<EcmFolder>(HttpMethod.Post, $"folders/{parentId}/folders?name={Esc(name)}").Id;

        /// <summary>
        /// Writes the file's links as the existing ones plus the new one; the server refuses it
        /// (412) when the file changed since etag was read.
        /// </summary>
        public void AddLink(string fileId, string etag, List<EcmLink> links, EcmLinkParams linkParams)
        {
            // The caller's list is copied, not changed; it should be the links read together with
            // etag.
            var newLinks = new List<EcmLink>(links)
            {
                new EcmLink { Target = new EcmIdAndType { Id = linkParams.TargetId }, LinkType = new EcmLinkType { Id = linkParams.LinkTypeId }, Note = linkParams.Note }
            };
            Send(HttpMethod.Put, $"files/{fileId}/links", Json(newLinks), etag).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        private async Task<string> Upload(EcmUploadDocumentParams p, EcmBatchLinkParams link)
        {
            // Booleans are written with ToString, so the query carries publish=True or
            // publish=False.
            var query = $"name={Esc(p.Name)}&extension={Esc(Extension(p.FilePath))}&definition={Esc(p.DefinitionId)}" +
                $"&publish={p.Publish}&corporate={p.CorporateValue}";
            if (link != null)
                query += $"&linkto={Esc(link.LinkToDocumentId)}&linktype={Esc(link.LinkTypeId)}&system={link.System}";
            // The whole file is read into memory and sent as the body; the reply is the new
            // document, and only its Id is kept.
            var document = await Parse<EcmDocument>(Send(HttpMethod.Post, $"folders/{p.FolderId}/documents?{query}", File.ReadAllBytes(p.FilePath))).ConfigureAwait(false);
            return document.Id;
        }

        private async Task<string> Download(string path, string dir, string fileName)
        {
            var content = await Send(HttpMethod.Get, path).ConfigureAwait(false);
            // Creates the folder if it is missing; an existing file at the path is overwritten
            // with the downloaded bytes.
            Directory.CreateDirectory(dir);
            var filePath = Path.Combine(dir, fileName);
            File.WriteAllBytes(filePath, content);
            return filePath;
        }

        /// <summary>
        /// Returns without blocking; Call below blocks on the same chain instead.
        /// </summary>
        private Task<T> Get<T>(string path) => Parse<T>(Send(HttpMethod.Get, path));

        private T Call<T>(HttpMethod method, string path) => Parse<T>(Send(method, path)).GetAwaiter().GetResult();

        private static async Task<T> Parse<T>(Task<byte[]> response) =>
            JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(await response.ConfigureAwait(false)));

        /// <summary>
        /// Sends one request; with OAuth an expired token (401) is renewed once and the request sent
        /// again.
        /// </summary>
        private async Task<byte[]> Send(HttpMethod method, string path, byte[] body = null, string etag = null)
        {
            // retry starts true only when signed in with OAuth and is false from the second pass
            // on. The trace is: first 401, then SignIn and a resend; a second 401 falls through
            // and throws.
            for (var retry = _oauth != null; ; retry = false)
            {
                // The request is rebuilt on each pass because HttpClient refuses to send the same
                // HttpRequestMessage twice.
                var request = new HttpRequestMessage(method, path);
                if (body != null)
                    request.Content = new ByteArrayContent(body);
                if (etag != null)
                    request.Headers.TryAddWithoutValidation("If-Match", etag);
                using (var response = await _client.SendAsync(request).ConfigureAwait(false))
                {
                    // The body is read before the status is checked, so the exception message can
                    // carry the server's error text.
                    var content = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (response.StatusCode == HttpStatusCode.Unauthorized && retry)
                    {
                        SignIn();
                        continue;
                    }
                    if (!response.IsSuccessStatusCode)
                        throw new EcmException((int)response.StatusCode, $"{method} {path}: {(int)response.StatusCode} {Encoding.UTF8.GetString(content)}");
                    return content;
                }
            }
        }

        private static byte[] Json(object value) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));

        /// <summary>
        /// Null becomes an empty value, so the key is still sent, for example "name=".
        /// </summary>
        private static string Esc(string value) => Uri.EscapeDataString(value ?? "");

        /// <summary>
        /// "C:\d\report.pdf" gives "pdf"; a path with no extension gives "".
        /// </summary>
        private static string Extension(string filePath) => Path.GetExtension(filePath).TrimStart('.');
    }
}
