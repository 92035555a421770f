/*
 * Keeps one UserDetails row in the local SQLite database. InsertDetail replaces all rows with the
 * given username, password and APPCID. GetDetail returns the first row or null, and RemoveDetail
 * deletes every row.
 */
using System;
using Xamarin.Forms;
using SQLite;
using System.Linq;

namespace VELTEZA
{
    class SQLHelper
    {
        public static void InsertDetail(string username, string password, string appcid)
        {
            SQLiteConnection connection = DependencyService.Get<ISQLite>().GetConnection();
            // Deleting first keeps the table at one row, so GetDetail's FirstOrDefault returns the
            // most recent insert.
            connection.DeleteAll<UserDetails>();
            UserDetails ud = new UserDetails()
            {
                UserName = username,
                Password = password,
                APPCID = appcid
            };
            connection.Insert(ud);
        }

        public static UserDetails GetDetail()
        {
            SQLiteConnection connection = DependencyService.Get<ISQLite>().GetConnection();
            TableQuery<UserDetails> userDetail;
            try
            {
                SQLiteConnection connect = DependencyService.Get<ISQLite>().GetConnection();
                // CreateTable makes the table when it is absent, so an empty database gives null
                // from FirstOrDefault rather than an error. Failures while preparing the query
                // also return null.
                connect.CreateTable<UserDetails>();
                userDetail = connect.Table<UserDetails>();
            }
            catch (Exception ex)
            {
                return null;
            }
            return userDetail.FirstOrDefault();
        }

        public static bool RemoveDetail()
        {
            SQLiteConnection connection = DependencyService.Get<ISQLite>().GetConnection();
            try
            {
                // Returns false instead of throwing when the delete fails, and true otherwise,
                // even if the table was already empty.
                connection.DeleteAll<UserDetails>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

    }

    public class RegistraionInfo1
    {
        public string USERNAME { get; set; }
        public string PASSWORD { get; set; }
        public string APPCID { get; set; }
    }
}
