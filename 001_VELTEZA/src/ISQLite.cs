/*
 * Hands out a SQLiteConnection from whichever class implements this interface.
 */
using SQLite;

namespace VELTEZA
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
