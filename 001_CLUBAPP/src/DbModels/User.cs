/*
 * SQLite table of user details held as plain strings, such as identifiers, contact data, session
 * id and card fields.
 */
using SQLite;

namespace CLUBAPP.DbModels
{
    public class User
    {
        /// <summary>
        /// Local auto-increment key, separate from the UserId string.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string UserId { get; set; }
        public string Username { get; set; }
        public string EmailId { get; set; }
        public string ContactNo { get; set; }
        public string RememberMe { get; set; }
        public string CurentStatus { get; set; }
        public string ProfileImage { get; set; }
        public string SessionId { get; set; }
        public string MCode { get; set; }
        public string CardCode { get; set; }
        public string Relation { get; set; }
    }
}
