/*
 * SQLite row pairing accountType and formName with two flags, isFristTime and islanguageFristTime,
 * under an auto-incremented id.
 */
using SQLite;
namespace SelleBex.SkoolSQLite
{
  public  class HintStatus
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }
        public bool isFristTime { get; set; }
        public string accountType { get; set; }
        public string formName { get; set; }
        public bool islanguageFristTime { get; set; }
    }
}
