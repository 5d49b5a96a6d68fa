namespace CLUBAPP.Services
{
    /// <summary>
    /// The saved login on the phone: the user ID in Preferences, the password in SecureStorage.
    /// </summary>
    public class UserAccountService : IUserAccountService
    {
        const string UserIdKey = "UserId";
        const string PasswordKey = "Password";

        public string UserId => Preferences.Default.Get(UserIdKey, string.Empty);

        // SecureStorage is asynchronous only; it is read off the calling thread so that a caller on
        // the UI thread cannot deadlock on it.
        public string Password => Task.Run(() => SecureStorage.Default.GetAsync(PasswordKey)).GetAwaiter().GetResult() ?? string.Empty;

        public void SaveCredentials(string username, string password)
        {
            Preferences.Default.Set(UserIdKey, username);
            Task.Run(() => SecureStorage.Default.SetAsync(PasswordKey, password)).GetAwaiter().GetResult();
        }

        public void DeleteCredentials()
        {
            Preferences.Default.Remove(UserIdKey);
            SecureStorage.Default.Remove(PasswordKey);
        }

        public bool DoCredentialsExist()
        {
            return !string.IsNullOrEmpty(UserId) && !string.IsNullOrEmpty(Password);
        }
    }
}
