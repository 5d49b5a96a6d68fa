namespace CLUBAPP.Dependency
{
    public interface ISave
    {
        /// <summary>
        /// Saves the stream's bytes as a file of the given name and content type on the phone and opens it.
        /// </summary>
        Task Save(string filename, string contentType, MemoryStream stream);
    }
}
