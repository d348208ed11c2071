/*
 * SQLite row describing one student: the parent's mobile, the school, division and standard ids, a
 * time-table document's file name and path, and created and updated times.
 */
using System;
using SQLite;
namespace SelleBex.SkoolSQLite
{
   public class StudentDetailsTable
    {
        /// <summary>
        /// studentAppId is the local auto-incremented key, apart from the string studentId column.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int studentAppId { get; set; }
        public string parent_mobile { get; set; }
        public string schoolName { get; set; }
        public string studentId { get; set; }
        public string StudentsName { get; set; }
        public string school_id { get; set; }
        public string division_id { get; set; }
        public string standard_id { get; set; }
        public string timeTableDocumentFileName { get; set; }
        public string timeTableDocumentFilePath { get; set; }
        public DateTime createdOn { get; set; }
        public DateTime updatedOn { get; set; }

    }
}
