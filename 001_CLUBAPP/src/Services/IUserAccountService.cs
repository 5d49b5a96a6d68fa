/*
 * Holds one stored user id and password pair, with save, delete and existence-check operations on
 * it.
 */
namespace CLUBAPP.Services
{
    public interface IUserAccountService
    {
        string UserId { get; }
        string Password { get;  }
        void SaveCredentials(string username, string password);
        void DeleteCredentials();
        bool DoCredentialsExist();
    }
}
