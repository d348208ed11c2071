/*
 * Holds no columns; only an empty parameterless constructor.
 */
using SQLite;

namespace SelleBex.SkoolSQLite
{
    public class EvenDetailsTable
    {
        public EvenDetailsTable()
        {
        }
    }
}
