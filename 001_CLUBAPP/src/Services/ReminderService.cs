namespace CLUBAPP.Services
{
    public static class ReminderService
    {
        /// <summary>
        /// Whether the app may write to the phone's storage; when asked to, it requests the permission first.
        /// A platform without storage permissions (plain .NET) has none to refuse.
        /// </summary>
        public static async Task<bool> CheckPermissionsExternalStorageAsync(bool request)
        {
            try
            {
                var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (status != PermissionStatus.Granted && request)
                    status = await Permissions.RequestAsync<Permissions.StorageWrite>();
                return status == PermissionStatus.Granted;
            }
            catch (NotImplementedException)
            {
                return true;
            }
        }
    }
}
