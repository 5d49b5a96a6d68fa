[assembly: Microsoft.Maui.Controls.Dependency(typeof(CLUBAPP.Dependency.SaveFile))]

namespace CLUBAPP.Dependency
{
    /// <summary>
    /// Writes the file to the app's data folder and opens it with the phone's viewer for its type.
    /// </summary>
    public class SaveFile : ISave
    {
        public async Task Save(string filename, string contentType, MemoryStream stream)
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, filename);
            await File.WriteAllBytesAsync(path, stream.ToArray());
            await Launcher.Default.OpenAsync(new OpenFileRequest(filename, new ReadOnlyFile(path, contentType)));
        }
    }
}
