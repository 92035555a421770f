using SQLite;
using Xamarin.Forms;

namespace VELTEZA.Tests
{
    /// <summary>
    /// The app's classes in this process: the headless Forms platform of the Android stand-in, with
    /// an in-memory database in place of the phone's file.
    /// </summary>
    static class Headless
    {
        static readonly SQLiteConnection db = new SQLiteConnection(":memory:");

        public static SQLiteConnection Init()
        {
            lock (db)
            {
                if (!Forms.IsInitialized)
                {
                    Forms.Init(new Android.App.Activity(), null);
                    DependencyService.Register<ISQLite, MemoryDb>();
                    DependencyService.Register<ILocalize, VELTEZA.Droid.Localize>();
                    new VELTEZA.Droid.SQLite_android().CreateTables(db);
                }
            }
            return db;
        }

        class MemoryDb : ISQLite
        {
            public SQLiteConnection GetConnection()
            {
                return db;
            }
        }
    }
}
