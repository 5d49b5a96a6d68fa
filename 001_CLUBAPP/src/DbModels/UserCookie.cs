/*
 * Stores one cookie's uri, name, value, path and domain as a SQLite row with an auto-increment
 * key.
 */
using System;
using SQLite;

namespace CLUBAPP.DbModels
{
    public class UserCookie
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string Uri { get; set; }
        public string key { get; set; }
        public string Value { get; set; }
        public string Path { get; set; }
        public string Domain { get; set; }
    }
}
