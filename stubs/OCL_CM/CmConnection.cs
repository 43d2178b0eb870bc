// Stands in for the Content Manager SDK's common part (OCL_CM_Common; the SDK and its server cannot be
// had): a connection to a database kept in a local folder, <RootFolder>/<server>/<id>, named by the
// program's connection settings. database.json holds the record types and the records (title, type,
// container, relationships, revision, checkout); files/ holds each record's electronic document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace OCL_CM_Common
{
    public interface ICmConnection : IDisposable
    {
        CmDatabase Database { get; }
        CmRecord GetRecord(long uri);
        List<CmRecord> GetContainedRecords(long containerUri);
        List<CmRecord> GetRelatedRecords(long uri);
        /// <summary>The URI of the record type of that name, 0 when there is none.</summary>
        long FindRecordType(string name);
        /// <summary>Copies the record's current document into folder; returns the file's path.</summary>
        string ExportDocument(long uri, string folder);
        /// <summary>A new record holding a copy of filePath; containerUri and relatedUri may be 0.</summary>
        long CreateRecord(long recordTypeUri, string title, string filePath, long containerUri, long relatedUri);
        void SetContainer(long uri, long containerUri);
        void CheckOut(long uri);
        /// <summary>Stores filePath as the record's new revision and ends its checkout.</summary>
        void CheckIn(long uri, string filePath);
        void UndoCheckOut(long uri);
        /// <summary>A finalised record takes no more revisions.</summary>
        void Finalise(long uri);
    }

    public class CmException : Exception
    {
        public CmException(string message) : base(message) { }
    }

    public class CmDatabase
    {
        public CmDatabase(string id, string server, int port = 0)
        {
            if (string.IsNullOrEmpty(id))
                throw new CmException("No Content Manager database given.");
            Id = id;
            Server = server ?? "";
            Port = port;
        }

        /// <summary>Where the databases are kept; a server given as a full path is used as it is.</summary>
        public static string RootFolder { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OCL_CM");

        public string Id { get; }
        public string Server { get; }
        public int Port { get; }
        public string Folder => Path.Combine(RootFolder, Server, Id);
    }

    public class CmRecordType
    {
        public long Uri { get; set; }
        public string Name { get; set; }
        public bool IsContainer { get; set; }
    }

    public class CmRecord
    {
        public long Uri { get; set; }
        public string Number { get; set; }
        public string Title { get; set; }
        public string Extension { get; set; }
        public long RecordTypeUri { get; set; }
        public bool IsContainer { get; set; }
        public long ContainerUri { get; set; }
        public List<long> Related { get; set; } = new List<long>();
        public int Revision { get; set; }
        public string CheckedOutTo { get; set; }
        public bool Final { get; set; }
        public string File { get; set; }
    }

    public class CmConnection : ICmConnection
    {
        private class Store
        {
            public long Next { get; set; }
            public List<CmRecordType> RecordTypes { get; set; }
            public Dictionary<long, CmRecord> Records { get; set; } = new Dictionary<long, CmRecord>();
        }

        private readonly string _file;
        private readonly string _filesFolder;
        private bool _disposed;

        public CmConnection(CmDatabase database)
        {
            Database = database;
            _file = Path.Combine(database.Folder, "database.json");
            _filesFolder = Path.Combine(database.Folder, "files");
            Directory.CreateDirectory(_filesFolder);
            if (!System.IO.File.Exists(_file))
                Save(new Store
                {
                    Next = 8,
                    RecordTypes = new List<CmRecordType>
                    {
                        new CmRecordType { Uri = 1, Name = "Document" },
                        new CmRecordType { Uri = 2, Name = "Folder", IsContainer = true },
                        new CmRecordType { Uri = 3, Name = "Redacted Document" },
                        new CmRecordType { Uri = 4, Name = "Audit Copy" },
                        new CmRecordType { Uri = 5, Name = "Working Copy" },
                        new CmRecordType { Uri = 6, Name = "Redaction Report" },
                        new CmRecordType { Uri = 7, Name = "Redact Project" },
                    },
                });
        }

        public CmDatabase Database { get; }

        public CmRecord GetRecord(long uri) => Get(Load(), uri);

        public List<CmRecord> GetContainedRecords(long containerUri) =>
            Load().Records.Values.Where(r => r.ContainerUri == containerUri).ToList();

        public List<CmRecord> GetRelatedRecords(long uri)
        {
            var store = Load();
            return Get(store, uri).Related.Select(u => Get(store, u)).ToList();
        }

        public long FindRecordType(string name) =>
            Load().RecordTypes.FirstOrDefault(t => t.Name == name)?.Uri ?? 0;

        public string ExportDocument(long uri, string folder)
        {
            var record = GetRecord(uri);
            if (record.File == null)
                throw new CmException($"Record {record.Number} has no electronic document.");
            var name = string.Concat((record.Title + record.Extension).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            var path = Path.Combine(folder, name);
            System.IO.File.Copy(Path.Combine(_filesFolder, record.File), path, true);
            return path;
        }

        public long CreateRecord(long recordTypeUri, string title, string filePath, long containerUri, long relatedUri)
        {
            return Change(store =>
            {
                var type = store.RecordTypes.FirstOrDefault(t => t.Uri == recordTypeUri)
                    ?? throw new CmException($"No record type {recordTypeUri}.");
                if (containerUri != 0 && !Get(store, containerUri).IsContainer)
                    throw new CmException($"Record {containerUri} is not a container.");
                var record = new CmRecord
                {
                    Uri = store.Next++, Title = title, RecordTypeUri = type.Uri, IsContainer = type.IsContainer,
                    ContainerUri = containerUri,
                };
                record.Number = $"{DateTime.Now:yy}/{record.Uri}";
                if (relatedUri != 0)
                {
                    Get(store, relatedUri).Related.Add(record.Uri);
                    record.Related.Add(relatedUri);
                }
                if (filePath != null)
                    StoreFile(record, filePath);
                store.Records.Add(record.Uri, record);
                return record.Uri;
            });
        }

        public void SetContainer(long uri, long containerUri) => Change(store =>
        {
            if (!Get(store, containerUri).IsContainer)
                throw new CmException($"Record {containerUri} is not a container.");
            return Get(store, uri).ContainerUri = containerUri;
        });

        public void CheckOut(long uri) => Change(store =>
        {
            var record = Get(store, uri);
            if (record.CheckedOutTo != null)
                throw new CmException($"Record {record.Number} is already checked out to {record.CheckedOutTo}.");
            if (record.Final)
                throw new CmException($"Record {record.Number} is final.");
            return record.CheckedOutTo = Environment.UserName;
        });

        public void CheckIn(long uri, string filePath) => Change(store =>
        {
            var record = Get(store, uri);
            if (record.CheckedOutTo == null)
                throw new CmException($"Record {record.Number} is not checked out.");
            StoreFile(record, filePath);
            return record.CheckedOutTo = null;
        });

        public void UndoCheckOut(long uri) => Change(store => Get(store, uri).CheckedOutTo = null);

        public void Finalise(long uri) => Change(store => Get(store, uri).Final = true);

        public void Dispose() => _disposed = true;

        private void StoreFile(CmRecord record, string filePath)
        {
            record.Revision++;
            record.Extension = Path.GetExtension(filePath);
            record.File = $"{record.Uri}-{record.Revision}{record.Extension}";
            System.IO.File.Copy(filePath, Path.Combine(_filesFolder, record.File));
        }

        private static CmRecord Get(Store store, long uri) =>
            store.Records.TryGetValue(uri, out var record) ? record : throw new CmException($"No record {uri}.");

        private Store Load()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(CmConnection));
            return JsonConvert.DeserializeObject<Store>(System.IO.File.ReadAllText(_file));
        }

        private T Change<T>(Func<Store, T> change)
        {
            var store = Load();
            var result = change(store);
            Save(store);
            return result;
        }

        private void Save(Store store) => System.IO.File.WriteAllText(_file, JsonConvert.SerializeObject(store, Formatting.Indented));
    }
}
