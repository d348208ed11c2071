/*
 * Holds student and transport records as plain property bags with no behaviour. Every field, ids
 * and dates included, is a string, so any conversion to numbers or dates is left to the code that
 * reads or writes them.
 */
using SQLite;

namespace SelleBex.App_Code
{
    /// <summary>
    /// Carries one student row along with fields for school, timetable document, event and image
    /// data, so one instance can serve several kinds of list.
    /// </summary>
    public class StudentDetails
    {
        public string school_id
        {
            get;
            set;
        }

        public string schoolName
        {
            get;
            set;
        }

        public string parent_mobile
        {
            get;
            set;
        }

        public string student_id
        {
            get;
            set;
        }

        public string student_name
        {
            get;
            set;
        }
        /// <summary>
        /// C# is case sensitive, so this property is separate from student_name and the two can
        /// hold different values.
        /// </summary>
        public string StudentsName
        {
            get;
            set;
        }

        public string division_id
        {
            get;
            set;
        }

        public string standard_id
        {
            get;
            set;
        }

        public string profile_pictureName
        {
            get;
            set;
        }

        public string timeTableDocumentFileName
        {
            get;
            set;
        }

        public string timeTableDocumentFilePath
        {
            get;
            set;
        }
        public string documentFileNameInStringFormat
        {
            get;
            set;
        }

        public string event_date
        {
            get;
            set;
        }

        public string event_name
        {
            get;
            set;
        }

        public string event_discription
        {
            get;
            set;
        }

        public string ImagePath
        {
            get;
            set;
        }

        public string CheckImage
        {
            get;
            set;
        }

        public string uncheckImage
        {
            get;
            set;
        }

        /// <summary>
        /// This property and Status below are two separate properties that differ only by case, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public string status
        {
            get;
            set;
        }

        public string Status
        {
            get;
            set;
        }


        public string id
        {
            get;
            set;
        }

        public string Status1
        {
            get;
            set;
        }


        public string Status2
        {
            get;
            set;
        }


        /// <summary>
        /// Held as text rather than a bool, so any comparison must match the exact string stored.
        /// </summary>
        public string isLeft
        {
            get;
            set;
        }



    }

    /// <summary>
    /// Carries one student's transport entry; like StudentDetails, every value is a string with no
    /// defaults or checks.
    /// </summary>
    public class TransportDetails
    {

        public string student_id
        {
            get;
            set;
        }

        public string student_name
        {
            get;
            set;
        }

        public string Status
        {
            get;
            set;
        }

        public string ModeOfTransport
        {
            get;
            set;
        }

        public string Transport_Id
        {
            get;
            set;
        }

        public string Trasport_Master
        {
            get;
            set;
        }

        public string TransName
        {
            get;
            set;
        }

    }
}
