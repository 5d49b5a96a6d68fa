/*
 * Maps a database file name to its full file path.
 */
namespace CLUBAPP
{
    public interface IDbHelper
    {
        string GetDbFilePath(string filename);
    }
}
