// Stand-in for Android's content providers (Android.Net.Uri, Android.Content.ContentResolver,
// Android.Database, Android.Provider): the media store holds the images that the gallery has handed out,
// and a query answers for the media store's image tables and for the documents of its document provider,
// as a device does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Database;
using Android.Provider;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly System.Uri uri;

        Uri(string text)
        {
            uri = new System.Uri(text);
        }

        public static Uri Parse(string text) => new Uri(text);

        internal string Authority => uri.Authority;

        internal string[] PathSegments => uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries)
            .Select(System.Uri.UnescapeDataString).ToArray();

        public override string ToString() => uri.OriginalString;
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        int Count { get; }
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(params object[] values) => rows.Add(values);

        public int Count => rows.Count;

        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public int GetColumnIndexOrThrow(string columnName)
        {
            int index = GetColumnIndex(columnName);
            if (index < 0)
                throw new ArgumentException("column '" + columnName + "' does not exist");
            return index;
        }

        public string GetString(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
                throw new IndexOutOfRangeException("Index " + position + " requested, with a size of " + rows.Count);
            return rows[position][columnIndex]?.ToString();
        }
    }
}

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>Answers for the media store's image tables (content://media/VOLUME/images/media, all rows,
        /// one by its id in the uri, or "_id=?") and for its media documents (content://AUTHORITY/document/
        /// image:ID); other providers answer null, as an unknown one does on a device.</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            string[] segments = uri.PathSegments;
            string[] columns;
            IEnumerable<object[]> rows;
            if (uri.Authority == DocumentsContract.MediaDocumentsAuthority)
            {
                string documentId = DocumentsContract.GetDocumentId(uri);
                columns = new[] { "document_id", "_display_name" };
                rows = MediaStore.Images.Media.Rows("external")
                    .Where(row => "image:" + row.Id == documentId)
                    .Select(row => new object[] { documentId, Path.GetFileName(row.Path) });
            }
            else if (uri.Authority == "media" && segments.Length >= 3 && segments[1] == "images")
            {
                string id = segments.Length > 3 ? segments[3] : null;
                if (selection != null)
                {
                    if (selection != "_id=?")
                        throw new NotSupportedException("selection " + selection);
                    id = selectionArgs[0];
                }
                columns = new[] { "_id", "_data", "_display_name" };
                rows = MediaStore.Images.Media.Rows(segments[0])
                    .Where(row => id == null || row.Id == id)
                    .Select(row => new object[] { row.Id, row.Path, Path.GetFileName(row.Path) });
            }
            else
            {
                return null;
            }
            projection = projection ?? columns;
            int[] picked = projection.Select(name => Array.IndexOf(columns, name)).ToArray();
            if (picked.Contains(-1))
                throw new ArgumentException("Invalid column in " + string.Join(", ", projection));
            var cursor = new MatrixCursor(projection);
            foreach (object[] row in rows)
                cursor.AddRow(picked.Select(i => row[i]).ToArray());
            return cursor;
        }
    }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        internal const string MediaDocumentsAuthority = "com.android.providers.media.documents";

        /// <summary>Whether the uri names a document (content://authority/document/ID).</summary>
        public static bool IsDocumentUri(Android.Content.Context context, Android.Net.Uri uri)
        {
            string[] segments = uri.PathSegments;
            return segments.Length >= 2 && segments[0] == "document";
        }

        /// <summary>The id in a document uri (content://authority/document/ID), e.g. "image:12".</summary>
        public static string GetDocumentId(Android.Net.Uri documentUri)
        {
            string[] segments = documentUri.PathSegments;
            if (segments.Length < 2 || segments[0] != "document")
                throw new ArgumentException("Invalid URI: " + documentUri);
            return segments[1];
        }
    }

    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                // The device's image table on each volume: the row id is the place in the list plus one.
                static readonly Dictionary<string, List<string>> volumes = new Dictionary<string, List<string>>
                {
                    ["internal"] = new List<string>(),
                    ["external"] = new List<string>(),
                };

                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");

                public static Android.Net.Uri InternalContentUri { get; } = Android.Net.Uri.Parse("content://media/internal/images/media");

                /// <summary>Puts an image file on external storage into the store, if it is not there yet,
                /// and gives its document uri as the system's picker hands it out.</summary>
                internal static Android.Net.Uri AddDocument(string path)
                {
                    List<string> files = volumes["external"];
                    lock (files)
                    {
                        if (!files.Contains(path))
                            files.Add(path);
                        int id = files.IndexOf(path) + 1;
                        return Android.Net.Uri.Parse("content://" + DocumentsContract.MediaDocumentsAuthority + "/document/image%3A" + id);
                    }
                }

                internal static IEnumerable<(string Id, string Path)> Rows(string volume)
                {
                    if (!volumes.TryGetValue(volume, out List<string> files))
                        return Enumerable.Empty<(string, string)>();
                    lock (files)
                        return files.Select((path, i) => ((i + 1).ToString(), path)).ToList();
                }
            }
        }
    }
}
