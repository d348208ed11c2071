/*
 * Declares a contract that turns a file name into a local file path.
 */
namespace SelleBex.SkoolSQLite
{
    public interface IFileHelper
    {
        string GetLocalFilePath(string filename);
    }
}
