/*
 * SQLite row holding one flag, islanguageFristTime, under an auto-incremented id.
 */
using SQLite;

namespace SelleBex.SkoolSQLite
{
    public class FristTime
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }
        public bool islanguageFristTime { get; set; }
    }
}
