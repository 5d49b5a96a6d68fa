/*
 * Maps a user database file name to its full file path.
 */
namespace CLUBAPP
{
    public interface IUserDbHelper
    {
        string GetDbFilePath(string filename);
    }
}
