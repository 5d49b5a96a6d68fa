using CLUBAPP.DbModels;

namespace CLUBAPP.Helpers
{
    /// <summary>
    /// The signed-in member, as stored in App.AccountDb at sign-in.
    /// </summary>
    public static class UserInfo
    {
        static User LoginUser => App.AccountDb.GetLoginUser();

        public static string GetMcode() => LoginUser.MCode;
        public static string GetCardCode() => LoginUser.CardCode;
        public static string GetUserName() => LoginUser.Username;
        public static string GetContactNo() => LoginUser.ContactNo;
        public static string GetMemRelation() => LoginUser.Relation;

        /// <summary>
        /// The photo at the address the server gave at sign-in; null when there is none.
        /// </summary>
        public static ImageSource GetProfileImage()
        {
            return Uri.TryCreate(LoginUser.ProfileImage, UriKind.Absolute, out Uri uri) ? ImageSource.FromUri(uri) : null;
        }
    }
}
