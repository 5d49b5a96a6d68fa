/*
 * Stores the signed-in user and their cookies in a local SQLite file under the app data directory.
 * It uses a synchronous sqlite-net connection held for the life of the UserDb instance. The
 * constructor creates both tables, so any instance is ready for queries. User reads fall back to
 * an empty list, a new blank User or an empty string when nothing is stored, and the session-id
 * helpers work on the first User row. Cookie saves replace rather than append: the list overload
 * clears the table first, and the single overload first deletes any row with the same key.
 */
using CLUBAPP.DbModels;
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Microsoft.Maui.Storage;

namespace CLUBAPP.Data
{
    public class UserDb
    {
        //const = cant modify the value
        const string DBPATH = "ClubAppDB.db2";
        readonly SQLiteConnection database;

        public UserDb()
        {
            // sqlite-net's CreateTable only creates missing tables or adds missing columns, so
            // running it on every construction keeps existing rows.
            database = new SQLiteConnection(Path.Combine(FileSystem.AppDataDirectory, DBPATH));
            database.CreateTable<User>();
            database.CreateTable<UserCookie>();
        }

        public List<CLUBAPP.DbModels.User> GetUser()
        {
            var results = database.Table<CLUBAPP.DbModels.User>().ToList();
            if (results == null)
            {
                return new List<CLUBAPP.DbModels.User>();
            }
            else
            {
                return results;
            }
        }

        public CLUBAPP.DbModels.User GetLoginUser()
        {
            var results = database.Table<CLUBAPP.DbModels.User>().FirstOrDefault();
            if (results == null)
            {
                return new CLUBAPP.DbModels.User();
            }
            else
            {
                return results;
            }
        }

        public string GetSessionId(String userid)
        {
            var results = database.Table<CLUBAPP.DbModels.User>().FirstOrDefault();
            if (results == null)
            {
                return "";
            }
            else
            {

                return results.SessionId;
            }
        }
        public CLUBAPP.DbModels.User GetUser(int id)
        {
            var results = database.Table<CLUBAPP.DbModels.User>().Where(i => i.ID == id).FirstOrDefault();
            if (results == null)
            {
                return new CLUBAPP.DbModels.User();
            }
            else
            {
                return results;
            }
        }

        //save to sqlite
        public int SaveUser(CLUBAPP.DbModels.User item)
        {
            // An ID of 0 is treated as a new row and inserted; any other ID updates the row with
            // that key. Either call returns the number of rows affected.
            if (item.ID != 0)
            {
                return database.Update(item);
            }
            else
            {
                return database.Insert(item);
            }
        }

        public int DeleteUser(CLUBAPP.DbModels.User item)
        {
            return database.Delete(item);
        }

        public int DeleteUser()
        {
            // Clears every User row in one statement and returns the number deleted.
            return database.Execute("DELETE FROM User");
        }
        public int UpdateSessionId(string sessid)
        {
            // With no stored user, GetLoginUser returns a fresh User. If its ID is 0, SaveUser
            // inserts it carrying only this session id.
            var results = GetLoginUser();
            results.SessionId = sessid;
            return SaveUser(results);
        }

        public List<CLUBAPP.DbModels.UserCookie> GetUserCookie()
        {
            var results = database.Table<CLUBAPP.DbModels.UserCookie>().ToList();

            if (results == null)
            {
                return new List<CLUBAPP.DbModels.UserCookie>();
            }
            else
            {
                return results;
            }
        }

        //save to sqlite
        public int SaveUserCookie(List<CLUBAPP.DbModels.UserCookie> item)
        {
            int i = 0;
            // Deleting first makes the list a full replacement of the stored cookies. The return
            // value counts inserted items, so 3 cookies give 3.
            DeleteUserCookie();
            foreach (CLUBAPP.DbModels.UserCookie u in item)
            {
                database.Insert(u);
                i = i + 1;
            }
            return i;
        }

        public int SaveUserCookie(CLUBAPP.DbModels.UserCookie item)
        {
            // Removing the row with the same key replaces an existing cookie. A null or empty key
            // skips the delete and just inserts.
            if (!string.IsNullOrEmpty(item.key))
            {
                database.Execute("DELETE FROM UserCookie where key=?", item.key);
            }

            return database.Insert(item);
        }

        public int DeleteUserCookie()
        {
            return database.Execute("DELETE FROM UserCookie");
        }
    }
}
