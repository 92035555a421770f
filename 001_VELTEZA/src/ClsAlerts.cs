using System;
using SQLite;

namespace VELTEZA
{
    /// <summary>
    /// A push message kept on the phone; ReadFlag is set once the user opened it.
    /// </summary>
    public class ClsAlerts
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public DateTime Time { get; set; }
        public bool ReadFlag { get; set; }
    }
}
