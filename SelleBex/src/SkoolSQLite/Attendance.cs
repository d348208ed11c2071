/*
 * SQLite row pairing a studenId with two flags, fristHalf and secondHalf.
 */
using SQLite;

namespace SelleBex.SkoolSQLite
{
    public class Attendance
    {
        /// <summary>
        /// SQLite assigns id on insert.
        /// </summary>
        [PrimaryKey,AutoIncrement]
        public int id { get; set; }
        public int studenId { get; set; }
        public bool fristHalf { get; set; }

        public bool secondHalf { get; set; }
    }
}
