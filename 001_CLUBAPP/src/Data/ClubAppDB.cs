/*
 * Keeps the app's local data in one SQLite file under the app data directory, using a single async
 * connection that every method shares. The constructor blocks until all eight tables exist, so any
 * method can be called as soon as an instance is built. Most save methods replace data instead of
 * merging it: they delete the current rows, either all of them or those matching a key taken from
 * the first item, then insert the new items one at a time and return how many they inserted. Push
 * notifications are the exception, using insert-or-update by ID.
 */
using CLUBAPP.DbModels;
using CLUBAPP.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CLUBAPP.Data
{
    public class ClubAppDB
    {

        /// <summary>
        /// Only a file name; the constructor joins it to the platform's app data directory, so the
        /// database survives app restarts.
        /// </summary>
        const string DBPATH = "ClubAppDB.db3";
        /// <summary>
        /// Opened once in the constructor and used by every method; sqlite-net serialises calls
        /// made through one async connection.
        /// </summary>
        readonly SQLiteAsyncConnection database;

        public ClubAppDB()
        {
            // The second argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime columns
            // are stored as tick counts.
            database = new SQLiteAsyncConnection(System.IO.Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, DBPATH), true);
            //Tables
            database.CreateTableAsync<PushNotifications>().Wait();
            // Each Wait() blocks the constructor until that table exists; CreateTableAsync creates
            // a missing table or adds new model columns to an existing one.
            database.CreateTableAsync<IosPushSetting>().Wait();
            database.CreateTableAsync<ClubContactDetails>().Wait();
            database.CreateTableAsync<EmailVerification>().Wait();
            database.CreateTableAsync<KeyDescDetails>().Wait();
            database.CreateTableAsync<TeeTimeScoreDtl>().Wait();
            database.CreateTableAsync<HolePars>().Wait();
            database.CreateTableAsync<UserAndDependentZALNEVEX>().Wait();
        }

        #region Hole Par/Yards/Stroke
        public Task<List<HolePars>> GetHoleParYardStrokeAll(string courseid)
        {
            // Returns every row for the course ordered by TEECOLOR, or an empty list for an
            // unknown course.
            return database.Table<HolePars>().Where(i => i.COURSEID == courseid).OrderBy(i => i.TEECOLOR).ToListAsync();
        }

        public Task<HolePars> GetHoleParYardStroke(string courseid)
        {
            // Returns the first row in TEECOLOR order, or null when the course has no rows.
            return database.Table<HolePars>().Where(i => i.COURSEID == courseid).OrderBy(i => i.TEECOLOR).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The course to clear is read only from the first item. For example, a list of 18 rows for
        /// course "A" deletes A's old rows, inserts 18 and returns 18. Rows for another course in
        /// the same list are inserted, but that course's old rows stay. A null or empty list
        /// deletes nothing and returns 0.
        /// </summary>
        public async Task<int> SaveHoleParYardStrokeAll(List<HolePars> item)
        {
            int i = 0;
            if (item != null && item.Count > 0)
            {
                string courseid = item[0].COURSEID;
                await DeleteHoleParYardStrokeAll(courseid);
                foreach (HolePars parRef in item)
                {
                    await database.InsertAsync(parRef);
                    i++;
                }
            }
            return i;
        }

        public Task<int> DeleteHoleParYardStrokeAll(string courseid)
        {
            // Bound as a parameter, so any string is matched literally.
            return database.ExecuteAsync("DELETE FROM HolePars Where COURSEID=?", courseid);
        }

        #endregion

        #region Scorecard

        public Task<List<TeeTimeScoreDtl>> GetScoreSaved(string bookingno)
        {
            // AUTOID order returns the scores in the order their rows were inserted.
            return database.Table<TeeTimeScoreDtl>().Where(i => i.BOOKINGNO == bookingno).OrderBy(i => i.AUTOID).ToListAsync();
        }

        /// <summary>
        /// Follows the same pattern as SaveHoleParYardStrokeAll, keyed by the first item's
        /// BOOKINGNO. Each insert is awaited separately, so a failure partway through leaves the
        /// rows already inserted in place.
        /// </summary>
        public async Task<int> SaveScoresAsync(List<TeeTimeScoreDtl> item)
        {
            int i = 0;
            if (item != null && item.Count > 0)
            {
                string bookingno = item[0].BOOKINGNO;
                await DeleteScoreAsync(bookingno);
                foreach (TeeTimeScoreDtl scoreRef in item)
                {
                    await database.InsertAsync(scoreRef);
                    i++;
                }
            }
            return await Task.FromResult(i);
        }

        public async Task<int> DeleteScoreAsync(string bookingno)
        {
            return await database.ExecuteAsync("DELETE FROM TeeTimeScoreDtl Where BOOKINGNO=?", bookingno);
        }

        #endregion

        #region Key-Desc Images

        public Task<List<KeyDescDetails>> GetSlideImagesAsync()
        {
            // Highest DataKey first.
            return database.Table<KeyDescDetails>().OrderByDescending(x => x.DataKey).ToListAsync();
        }

        /// <summary>
        /// Clears the whole table before looping, so a null list throws only after the old rows are
        /// gone, and an empty list leaves the table empty and returns 0.
        /// </summary>
        public async Task<int> SaveSlideImagesAsync(List<KeyDescDetails> item)
        {
            int i = 0;
            await DeleteSlideImagesAsync();
            foreach (KeyDescDetails commonRef in item)
            {
                await database.InsertAsync(commonRef);
                i++;
            }
            return i;
        }

        public Task<int> DeleteSlideImagesAsync()
        {
            return database.ExecuteAsync("DELETE FROM KeyDescDetails");
        }

        #endregion

        #region EmailVerification
        public Task<EmailVerification> GetEmailVerification()
        {
            return database.Table<EmailVerification>().FirstOrDefaultAsync();
        }

        public Task<int> DeleteEmailVerificationAsync()
        {
            return database.ExecuteAsync("DELETE FROM EmailVerification");
        }

        /// <summary>
        /// The table holds at most one row when written through this method; the result is the
        /// number of rows inserted.
        /// </summary>
        public async Task<int> SaveEmailVerificationAsync(EmailVerification item)
        {
            await DeleteEmailVerificationAsync();
            return await database.InsertAsync(item);
        }
        #endregion

        #region Contact Us

        public Task<List<ClubContactDetails>> GetAllContacts()
        {
            return database.Table<ClubContactDetails>().ToListAsync();
        }

        public Task<ClubContactDetails> GetTeeTimeBookingContact(string contacttype)
        {
            // Returns the first row of that contact type, or null if none exists.
            return database.Table<ClubContactDetails>().Where(i => i.ContactType == contacttype).FirstOrDefaultAsync();
        }

        public Task<List<ClubContactDetails>> GetSelectedContacts(string contacttype)
        {
            return database.Table<ClubContactDetails>().Where(i => i.ContactType == contacttype).ToListAsync();
        }

        /// <summary>
        /// Same clear-then-insert pattern as SaveSlideImagesAsync.
        /// </summary>
        public async Task<int> SaveContactsAsync(List<ClubContactDetails> item)
        {
            int i = 0;
            await DeleteContactsAsync();
            foreach (ClubContactDetails commonRef in item)
            {
                await database.InsertAsync(commonRef);
                i++;
            }
            return i;
        }

        public Task<int> DeleteContactsAsync()
        {
            return database.ExecuteAsync("DELETE FROM ClubContactDetails");
        }

        #endregion

        #region Push Notification 

        public Task<List<PushNotifications>> GetPushAsync()
        {
            return database.Table<PushNotifications>().OrderByDescending(x => x.ID).ToListAsync();
        }

        public Task<List<PushNotifications>> GetFirstTenPushAsync()
        {
            // Takes the ten rows with the highest IDs, highest first; with fewer rows it returns
            // all of them.
            return database.Table<PushNotifications>().OrderByDescending(x => x.ID).Take(10).ToListAsync();
        }

        public Task<PushNotifications> GetPushAsync(int id)
        {
            return database.Table<PushNotifications>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// An ID of 0 marks an item that was never stored, so it is inserted; any other ID updates
        /// the row with that key.
        /// </summary>
        public Task<int> SavePushAsync(PushNotifications item)
        {
            if (item.ID != 0)
            {
                return database.UpdateAsync(item);
            }
            else
            {
                return database.InsertAsync(item);
            }
        }

        /// <summary>
        /// sqlite-net finds the row to delete by the item's primary key.
        /// </summary>
        public Task<int> DeletePushAsync(PushNotifications item)
        {
            return database.DeleteAsync(item);
        }

        public Task<int> DeletePushAsync(string NotificationId)
        {
            return database.ExecuteAsync("DELETE FROM PushNotifications where NotificationId=?", NotificationId);
        }

        public Task<int> DeletePushAsync(int id)
        {
            // Because id is an int, it is placed straight into the SQL text as digits rather than
            // bound as a parameter.
            return database.ExecuteAsync("DELETE FROM PushNotifications where ID=" + id);
        }

        public Task<int> DeletePushAsync()
        {
            return database.ExecuteAsync("DELETE FROM PushNotifications");
        }

        public Task<IosPushSetting> GetIosPushSettingAsync()
        {
            return database.Table<IosPushSetting>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns a plain Task, so callers do not see the deleted-row count.
        /// </summary>
        public Task DeleteIosPushSettingAsync()
        {
            return database.ExecuteAsync("DELETE FROM IosPushSetting");
        }

        /// <summary>
        /// Keeps the table to a single settings row by clearing it before inserting.
        /// </summary>
        public async Task<int> SaveIosPushSettingAsync(IosPushSetting item)
        {
            await DeleteIosPushSettingAsync();
            return await database.InsertAsync(item);
        }

        #endregion

        #region Member relation
        public Task<UserAndDependentZALNEVEX> GetUserAndDependentZALNEVEXAsync()
        {
            // Returns the single stored relation, or null if none is saved.
            return database.Table<UserAndDependentZALNEVEX>().FirstOrDefaultAsync();
        }

        public Task<int> DeleteUserAndDependentZALNEVEXAsync()
        {
            // Removes every row of the table.
            return database.DeleteAllAsync<UserAndDependentZALNEVEX>();
        }

        /// <summary>
        /// Only one relation is kept, so the table is cleared and the new one is inserted.
        /// </summary>
        public async Task<int> SaveUserAndDependentZALNEVEXAsync(UserAndDependentZALNEVEX item)
        {
            await DeleteUserAndDependentZALNEVEXAsync();
            return await database.InsertAsync(item);
        }
        #endregion

    }
}
