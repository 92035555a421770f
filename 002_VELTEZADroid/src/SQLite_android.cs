/*
 * Opens the app's SQLite database in the personal folder, with a file name saved in preferences on
 * first run. Each GetConnection call opens a new connection and makes sure every model table
 * exists. When the app's version name is "1.10", it also rebuilds the alerts table first and
 * carries its rows across. Any failure makes GetConnection return null, so callers must handle a
 * missing connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using Xamarin.Forms;
using VELTEZA.Droid;
using System.Linq;
using VELTEZA;

[assembly: Xamarin.Forms.Dependency(typeof(SQLite_android))]

namespace VELTEZA.Droid
{
    public class SQLite_android : ISQLite
    {
        /// <summary>
        /// Holds alert rows read before the table is dropped, so they can be inserted into the new
        /// table.
        /// </summary>
        List<ClsAlerts> lst = new List<ClsAlerts>();

        /// <summary>
        /// Static and replaced by every GetConnection call. The returned reference is always the
        /// newest connection.
        /// </summary>
        private static SQLiteConnection Conn;
        private string DBFileName = "";

        /// <summary>
        /// Has no await, so it runs to completion before returning, and DBFileName is set when
        /// GetConnection checks it.
        /// </summary>
        public async void getData()
        {
            DBFileName = "IXVERA.db3";
        }

        public SQLiteConnection GetConnection()
        {
            try
            {
                string _DB = DependencyService.Get<IPreferences>().GetDB();
                // On first run no name is stored, so the fixed name is saved. Later launches reuse
                // the stored name. Split keeps only the text before the first '#', so
                // "IXVERA.db3" stays the same.
                if (string.IsNullOrEmpty(_DB))
                {
                    getData();
                    if (DBFileName.Length > 0)
                    {
                        _DB = DBFileName.Split("#")[0];
                        DependencyService.Get<IPreferences>().SetDB(_DB);
                    }
                }

                // On Android, the Personal folder is the app's private files directory.
                var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                var dbpath = Path.Combine(path, _DB);

                Conn = new SQLiteConnection(dbpath);

                string VersionNumber = DependencyService.Get<IVersionAndRateApp>().VersionNumber();
                // This runs on every launch while the version name is exactly "1.10", so the
                // alerts table is rebuilt each time.
                if (VersionNumber == "1.10")
                {
                    try
                    {
                        lst = Conn.Table<ClsAlerts>().Distinct().ToList();
                    }
                    catch (Exception)
                    {
                        lst = new List<ClsAlerts>();

                    }
                    // If reading failed, the list is empty and the old alerts are gone once the
                    // table is dropped.
                    Conn.Execute("DROP TABLE IF EXISTS ClsAlerts");
                }

                // sqlite-net's CreateTable creates missing tables and adds missing columns to
                // existing ones, keeping their data.
                CreateTables(Conn);
                if (lst.Any())
                {
                    // The true argument inserts all carried-over rows in one transaction.
                    Conn.InsertAll(lst, true);
                }
                return Conn;
            }
            catch (Exception) { return null; }

        }
        /// <summary>
        /// Registers every model class the app stores. A new model needs its own line here, or its
        /// table is never created.
        /// </summary>
        public void CreateTables(SQLiteConnection conn)
        {
            conn.CreateTable<UserDetails>();
            conn.CreateTable<ClsMeter>();
            conn.CreateTable<CADetails>();
            conn.CreateTable<ClsOutstanding>();
            conn.CreateTable<BannerView>();
            conn.CreateTable<CANumberWiseDetails>();
            conn.CreateTable<ClsPayment>();
            conn.CreateTable<ClsBillDetails>();
            //new template
            conn.CreateTable<ClsConsumptionNew>();
            conn.CreateTable<ClsAlerts>();
            conn.CreateTable<ClsCustomerProfile>();
            conn.CreateTable<ClsCustomerDetail>();
            conn.CreateTable<ClsComplaintTypeHead>();
            conn.CreateTable<ClsComplaintType>();
            conn.CreateTable<ClsComplSubType>();
            conn.CreateTable<BannerPView>();

        }

    }
}
