using System;
using SQLite;
namespace SelleBex.SkoolSQLite
{
   public class RegistrationTable
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string emailId { get; set; }
        public string password { get; set; }
        /// <summary>
        /// The salt of the password's hash; empty on a row stored before passwords were hashed.
        /// </summary>
        public string passwordSalt { get; set; }
        public string mobileNo { get; set; }
        public string accountType { get; set; }
        public DateTime creatationTime { get; set; }
        public string schoolId { get; set; }
        public string schoolName { get; set; }
        public string studentsName { get; set; }
        public bool islanguageFristTime { get; set; }
    }
}
