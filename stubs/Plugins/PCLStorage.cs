// Stand-in for PCLStorage, which no registry serves: files are opened through System.IO.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum FileAccess
    {
        Read, ReadAndWrite
    }

    public interface IFile
    {
        string Name { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
    }

    public interface IFileSystem
    {
        Task<IFile> GetFileFromPathAsync(string path);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        class LocalFileSystem : IFileSystem
        {
            public Task<IFile> GetFileFromPathAsync(string path) =>
                Task.FromResult<IFile>(File.Exists(path) ? new LocalFile(path) : null);
        }

        class LocalFile : IFile
        {
            readonly string path;

            public LocalFile(string path) => this.path = path;

            public string Name => Path.GetFileName(path);

            public Task<Stream> OpenAsync(FileAccess fileAccess) => Task.FromResult<Stream>(fileAccess == FileAccess.Read
                ? File.OpenRead(path)
                : File.Open(path, FileMode.Open, System.IO.FileAccess.ReadWrite));
        }
    }
}
