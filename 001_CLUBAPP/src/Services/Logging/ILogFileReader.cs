/*
 * Reads log files by path or by a line count, enumerates them, and deletes them, with the delete
 * returning an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CLUBAPP.Services.Logging
{
    public interface ILogFileReader
    {
        string FilePath { get; }
        string ReadLogFile(string filePath);
        Task<string> ReadLogFileAsync(long numberOfLines);
        IEnumerable<string> EnumerateLogFiles();
        int DeleteLogFiles();
    }
}
