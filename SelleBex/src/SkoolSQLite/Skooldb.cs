/*
 * Keeps the app's local data in one SQLite file, SkoolAppDB.db3, whose path comes from a platform
 * file helper, and offers insert, query, update and delete calls for registration, student, hint,
 * FristTime and attendance rows. Every instance method works through the shared _connection field.
 * The create methods reopen it via getDBConnection before creating their table, while the insert
 * and query methods reuse whatever connection is current. insertRegistration writes passwords as
 * salted PBKDF2 hashes. checkPassword and checkAccTypeEmailPassword accept those rows and also
 * salt-less rows, compared as stored. Tables should be created before their insert or fetch
 * methods run, since those methods never create them.
 */
namespace SelleBex.SkoolSQLite
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using Xamarin.Forms;
    using SQLite;
    public class Skooldb
    {
         /// <summary>
         /// Replaced on each getDBConnection call, so all later calls use the most recently opened
         /// connection.
         /// </summary>
         SQLiteConnection _connection;
        public Skooldb()
        {
           // The second argument true is sqlite-net's storeDateTimeAsTicks flag, so DateTime
           // columns such as creatationTime and createdOn are stored as tick counts.
           _connection = new SQLiteConnection(DependencyService.Get<IFileHelper>().GetLocalFilePath("SkoolAppDB.db3"), true);

        }
        public SQLiteConnection getDBConnection()
        {
            // Opens a new connection to the same file on each call and makes it current, so each
            // create method leaves _connection pointing at a fresh connection.
            _connection = new SQLiteConnection(DependencyService.Get<IFileHelper>().GetLocalFilePath("SkoolAppDB.db3"), true);
            return _connection;
        }
        public void createRegistrationTable()
        {
            _connection = getDBConnection();
            _connection.CreateTable<RegistrationTable>();
        }
        public void createStudentDetailsTable()
        {
            _connection = getDBConnection();
            _connection.CreateTable<StudentDetailsTable>();
        }
        public void createHintStatusTable()
        {
            _connection = getDBConnection();
            _connection.CreateTable<HintStatus>();
        }
        public void createFristTimeTable()
        {
            _connection = getDBConnection();
            _connection.CreateTable<FristTime>();
        }
        public void createAttendanceable()
        {
            _connection = getDBConnection();
            _connection.CreateTable<Attendance>();
        }

        /// <summary>
        /// Expects at least four items in this order: email, plain password, mobile number and
        /// account type. A shorter list throws ArgumentOutOfRangeException. School and student
        /// fields stay null here until updateStudentDetails sets them by mobile number.
        /// </summary>
        public void insertRegistration(List<string> registrationtable)
        {
            // The password is kept only as a salted hash, so the database file does not reveal it.
            string salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            // A 16-byte salt encodes to 24 Base64 characters and the 32-byte hash to 44. Both are
            // stored so checkPassword can recompute the hash from the row alone.
            RegistrationTable newEntry = new RegistrationTable()
            {
                emailId = registrationtable[0],
                password = HashPassword(registrationtable[1], salt),
                passwordSalt = salt,
                mobileNo = registrationtable[2],
                accountType=registrationtable[3],
                creatationTime=DateTime.Now

            };
            _connection.Insert(newEntry);
        }
        /// <summary>
        /// Items are the isFristTime flag as text Convert.ToBoolean accepts, such as "True" or
        /// "false", then account type and form name. The form name must equal one of the literals
        /// the fetch methods below filter on, or no fetch method will find the row.
        /// </summary>
        public void insertHintStatus(List<string> hintStatustable)
        {
            HintStatus newEntry = new HintStatus()
            {
                isFristTime =Convert.ToBoolean( hintStatustable[0]),
                accountType = hintStatustable[1],
                formName = hintStatustable[2],
              
            };
            _connection.Insert(newEntry);
        }
        public void insertLanguageStatus(List<string> LanguageStatustable)
        {
            FristTime newEntry = new FristTime()
            {
                islanguageFristTime = Convert.ToBoolean(LanguageStatustable[0])
              
            };
            _connection.Insert(newEntry);
        }
        /// <summary>
        /// Items are student id, then the two half flags. For example, "12","True","False" stores a
        /// row for student 12 with fristHalf true and secondHalf false.
        /// </summary>
        public void insertAttendance(List<string> Attendancetable)
        {
            Attendance newEntry = new Attendance()
            {
                studenId = Convert.ToInt32( Attendancetable[0]),
                fristHalf = Convert.ToBoolean(Attendancetable[1]),
                secondHalf = Convert.ToBoolean(Attendancetable[2])

            };
            _connection.Insert(newEntry);
        }
        public IEnumerable<Attendance> DeletefristHalfAttendanceDetails(int _studenId)
        {
            // sqlite-net stores bools as 0 or 1, so fristHalf=1 removes that student's rows with
            // the flag set, including rows that also have secondHalf set. A DELETE run through
            // Query produces no rows, so the returned sequence is empty.
            return _connection.Query<Attendance>("delete FROM Attendance where studenId=? and fristHalf=1", _studenId);
        }
        public IEnumerable<Attendance> DeletesecondHalfAttendanceDetails(int _studenId)
        {
            return _connection.Query<Attendance>("delete FROM Attendance where studenId=? and secondHalf=1", _studenId);
        }

        //fetch
        public IEnumerable<RegistrationTable> fetchregistrationdetails()
        {

            return _connection.Query<RegistrationTable>("SELECT * FROM RegistrationTable");
        }
        public IEnumerable<FristTime> isUserFristTimn()
        {

            return _connection.Query<FristTime>("SELECT * FROM FristTime");
        }
        /// <summary>
        /// Each of these fetches filters HintStatus by an exact formName literal, which SQLite's
        /// default text comparison matches case-sensitively.
        /// </summary>
        public IEnumerable<HintStatus> fetchPrincNotiHintStatus()
        {

            return _connection.Query<HintStatus>("SELECT * FROM HintStatus where formName='Principal Notification'");
        }
        public IEnumerable<HintStatus> fetchRegisterHintStatus()
        {

            return _connection.Query<HintStatus>("SELECT * FROM HintStatus where formName='Register'");
        }
        public IEnumerable<HintStatus> fetchWelcomeHintStatus()
        {

            return _connection.Query<HintStatus>("SELECT * FROM HintStatus where formName='Welcome'");
        }
        public IEnumerable<HintStatus> fetchSelectSchoolHintStatus()
        {

            return _connection.Query<HintStatus>("SELECT * FROM HintStatus where formName='Select School'");
        }
        public IEnumerable<HintStatus> fetchLoginHintStatus()
        {

            return _connection.Query<HintStatus>("SELECT * FROM HintStatus where formName='Log In'");
        }
        //Delete_Registration
        public IEnumerable<RegistrationTable> Deleteregistrationdetails()
        {
            // Removes every registration row, hashed and salt-less alike.
            return _connection.Query<RegistrationTable>("delete FROM RegistrationTable");
        }
        //save Student Details
        public void addStudentDetails(List<string> studentDetails)
        {
            StudentDetailsTable newEntry = new StudentDetailsTable()
            {
                school_id=studentDetails[0],
                schoolName=studentDetails[1],
                parent_mobile=studentDetails[2],
                studentId=studentDetails[3],
                StudentsName=studentDetails[4],
                standard_id=studentDetails[5],
                division_id=studentDetails[6],
                createdOn=DateTime.Now
            };
            _connection.Insert(newEntry);
        }
        //save updated Student Details
        public IEnumerable<StudentDetailsTable> insertUpdateStudentDetails(List<string> studentDetails)
        {
            string qry = string.Empty;
            qry = "SELECT * FROM StudentDetailsTable WHERE parent_mobile =?";
            if (_connection.Query<StudentDetailsTable>(qry, studentDetails[2]).Count == 0)
            {
                qry = " INSERT INTO StudentDetailsTable(school_id,schoolName,parent_mobile,studentId,StudentsName,standard_id,division_id,createdOn)";
                qry += " VALUES(?,?,?,?,?,?,?,?)";
                return _connection.Query<StudentDetailsTable>(qry, studentDetails[0], studentDetails[1], studentDetails[2], studentDetails[3], studentDetails[4], studentDetails[5], studentDetails[6], DateTime.Now);
            }

            qry = " UPDATE StudentDetailsTable set school_id=?,schoolName=?,parent_mobile=?,studentId=?,";
            qry += "StudentsName=?,standard_id=?,division_id=?,updatedOn=? where parent_mobile=?";

            return _connection.Query<StudentDetailsTable>(qry, studentDetails[0], studentDetails[1], studentDetails[2], studentDetails[3], studentDetails[4], studentDetails[5], studentDetails[6], DateTime.Now, studentDetails[2]);

        }
        /// <summary>
        /// Index order differs from addStudentDetails: 0 and 1 are file name and path, 2 the school
        /// id, 3 the division id and 4 the standard id, following the placeholder order. Every
        /// student row of that school, standard and division gets the same time-table fields.
        /// </summary>
        public IEnumerable<StudentDetailsTable> updateStudentTimeTableDetails(List<string> studentDetails)
        {
            return _connection.Query<StudentDetailsTable>("update StudentDetailsTable set timeTableDocumentFileName=?,timeTableDocumentFilePath=? where school_id=? and division_id=? and standard_id=?", studentDetails[0], studentDetails[1], studentDetails[2], studentDetails[3], studentDetails[4]);
        }
        //update Student Details
        public IEnumerable<RegistrationTable> updateStudentDetails(string schoolName,string StudentsName, string mobileNo)
        {
            // Every registration row with that mobile number is changed. SQLite column names
            // ignore case, so StudentsName reaches the studentsName property.
            return _connection.Query<RegistrationTable>("update RegistrationTable set schoolName=?,StudentsName=? where mobileNo=?", schoolName, StudentsName, mobileNo);
        }

        //check Password
        // A row stored before passwords were hashed has no salt and still matches as written; every
        // other row matches the hash of the password typed with its own salt.
        public IEnumerable<RegistrationTable> checkPassword(string password)
        {

            // The SQL part keeps plain-text matches only for salt-less rows, so a hashed row is
            // never accepted by typing its stored hash. The second part loads every row and hashes
            // the typed password once per salted row. Both Where filters run lazily, so that
            // hashing repeats each time the result is enumerated.
            return _connection.Query<RegistrationTable>("SELECT * FROM RegistrationTable where password=?", password).Where(r => string.IsNullOrEmpty(r.passwordSalt))
                .Concat(fetchregistrationdetails().Where(r => !string.IsNullOrEmpty(r.passwordSalt) && r.password == HashPassword(password, r.passwordSalt)));
        }
        public IEnumerable<RegistrationTable> checkAccTypeEmailPassword(string emailId,string password,string accType)
        {

            // The trailing salt check drops checkPassword's salt-less rows, which the SQL part
            // already returned; without it such a row would appear twice. Email and account type
            // compare with C# ==, which is case-sensitive.
            return _connection.Query<RegistrationTable>("SELECT * FROM RegistrationTable where emailId=? and password=? and accountType=?", emailId, password, accType).Where(r => string.IsNullOrEmpty(r.passwordSalt))
                .Concat(checkPassword(password).Where(r => r.emailId == emailId && r.accountType == accType && !string.IsNullOrEmpty(r.passwordSalt)));
        }
        /// <summary>
        /// PBKDF2 with SHA-256 over 100000 iterations yields 32 bytes, returned as Base64. A null
        /// password hashes as the empty string, and a salt that is not valid Base64 makes
        /// Convert.FromBase64String throw FormatException. Changing the iterations or length would
        /// stop stored hashes from matching.
        /// </summary>
        static string HashPassword(string password, string salt)
        {
            return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password ?? "", Convert.FromBase64String(salt), 100000, HashAlgorithmName.SHA256, 32));
        }
        /// <summary>
        /// Returns the same full registration row set as fetchregistrationdetails.
        /// </summary>
        public IEnumerable<RegistrationTable> fetcmobileNoDetails()
        {

            return _connection.Query<RegistrationTable>("SELECT * FROM RegistrationTable");
        }
        public IEnumerable<StudentDetailsTable> fetchStudentDetails()
        {

            return _connection.Query<StudentDetailsTable>("SELECT * FROM StudentDetailsTable");
        }

    }
}
