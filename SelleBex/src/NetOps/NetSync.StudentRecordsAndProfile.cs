/*
 * Sends school attendance and profile requests to a single server endpoint and returns each reply
 * body as a string. Each posting method builds form-encoded fields whose "ActionType" value names
 * the server operation, posts them to Constants.SERVER_POST_URL with a new HttpClient, and reads
 * the body as text. Any exception is swallowed and becomes an empty string, so callers cannot tell
 * a failed request from an empty reply. Non-success HTTP statuses do not throw, so their bodies
 * are returned like any other reply. The methods share no state, and no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace SelleBex.NetOps
{
    partial class NetSync
    {
        /// <summary>
        /// Records first-half and second-half attendance for one school, standard and division,
        /// tagged with a mobile number. The four attendance arguments are passed through as
        /// strings, so their format is set by the caller and the server.
        /// </summary>
        public async Task<string> InsertStudentFirstHalfSecondHalf(string _date, string _StudentFristHalPresent,string _StudentFristHalAbsent, string _StudentSecondHalfPresent, string _StudentSecondHalfAbsent, int _school_id, int _standardId, int _divisionId, string _mobileNo)
        {
            FormUrlEncodedContent content = null;
            HttpClient client = null;
            try
            {
                // The order of entries here is the order of fields in the encoded body. A null
                // _date makes _date.ToString() throw, so the method returns "" without sending
                // anything.
                var values = new List<KeyValuePair<string, string>>
             {
                    new KeyValuePair<string, string>("ActionType", "saveStudentAttendance"),
                    new KeyValuePair<string, string>("date",_date.ToString()),
                    new KeyValuePair<string, string>("_StudentFristHalPresent",_StudentFristHalPresent),
                    new KeyValuePair<string, string>("_StudentFristHalAbsent",_StudentFristHalAbsent),
                    new KeyValuePair<string, string>("_StudentSecondHalfPresent",_StudentSecondHalfPresent),
                    new KeyValuePair<string, string>("StudentSecondHalfAbsent",_StudentSecondHalfAbsent),
                    new KeyValuePair<string, string>("school_id",_school_id.ToString()),
                    new KeyValuePair<string, string>("standardId",_standardId.ToString()),
                    new KeyValuePair<string, string>("divisionId",_divisionId.ToString()),
                    new KeyValuePair<string,string>("mobileNo",_mobileNo)
              };
                content = new FormUrlEncodedContent(values);
                client = new HttpClient();
                // Reading .Result blocks the calling thread until the post completes. The result
                // is a response for any HTTP status; only transport failures or timeouts reach the
                // catch.
                var response = client.PostAsync(Constants.SERVER_POST_URL, content).Result;
                String x = await response.Content.ReadAsStringAsync();
                x.Split(':');

                // The reply text is returned unchanged, with no parsing or status check.
                String result = await response.Content.ReadAsStringAsync();
                return result;
            }
            catch
            { return ""; }
            finally
            {
                content = null;
                client = null;
                // The finally block runs on every path, including after the return value or the ""
                // from catch has been chosen, so a forced garbage collection follows each call.
                GC.Collect();
            }
        }

        /// <summary>
        /// Has the same parameters and flow as InsertStudentFirstHalfSecondHalf, but sends
        /// ActionType "updateAttendance".
        /// </summary>
        public async Task<string> UpdateStudentFirstHalfSecondHalf(string _date, string _StudentFristHalPresent, string _StudentFristHalAbsent, string _StudentSecondHalfPresent, string _StudentSecondHalfAbsent, int _school_id, int _standardId, int _divisionId, string _mobileNo)
        {
            FormUrlEncodedContent content = null;
            HttpClient client = null;
            try
            {
                // The attendance keys here have no leading underscore. Keys must match what the
                // server reads for this ActionType.
                var values = new List<KeyValuePair<string, string>>
             {
                    new KeyValuePair<string, string>("ActionType", "updateAttendance"),
                    new KeyValuePair<string, string>("date",_date.ToString()),
                    new KeyValuePair<string, string>("StudentFristHalPresent",_StudentFristHalPresent),
                    new KeyValuePair<string, string>("StudentFristHalAbsent",_StudentFristHalAbsent),
                    new KeyValuePair<string, string>("StudentSecondHalfPresent",_StudentSecondHalfPresent),
                    new KeyValuePair<string, string>("StudentSecondHalfAbsent",_StudentSecondHalfAbsent),
                    new KeyValuePair<string, string>("school_id",_school_id.ToString()),
                    new KeyValuePair<string, string>("standardId",_standardId.ToString()),
                    new KeyValuePair<string, string>("divisionId",_divisionId.ToString()),
                    new KeyValuePair<string,string>("mobileNo",_mobileNo)
              };
                content = new FormUrlEncodedContent(values);
                client = new HttpClient();
                var response = client.PostAsync(Constants.SERVER_POST_URL, content).Result;
                String x = await response.Content.ReadAsStringAsync();
                x.Split(':');
                String result = await response.Content.ReadAsStringAsync();
                return result;
            }
            catch
            { return ""; }
            finally
            {
                content = null;
                client = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Uses the same "saveStudentAttendance" action as InsertStudent. It sends only the date
        /// and the two half-day lists, with no school, standard, division or mobile fields.
        /// </summary>
        public async Task<string> InsertStudentMonth(string _date, string _StudentFristHalflist, string _StudentSecondHalflist)
        {
            FormUrlEncodedContent content = null;
            HttpClient client = null;
            try
            {
                // With only four fields, any server-side scoping to a school or class has to come
                // from the list contents or from server defaults.
                var values = new List<KeyValuePair<string, string>>
             {
                    new KeyValuePair<string, string>("ActionType", "saveStudentAttendance"),
                    new KeyValuePair<string, string>("date",_date.ToString()),
                    new KeyValuePair<string, string>("StudentFristHalflist",_StudentFristHalflist),
                    new KeyValuePair<string, string>("StudentSecondHalflist",_StudentSecondHalflist)
              };
                content = new FormUrlEncodedContent(values);
                client = new HttpClient();
                var response = client.PostAsync(Constants.SERVER_POST_URL, content).Result;
                String x = await response.Content.ReadAsStringAsync();
                x.Split(':');
                String result = await response.Content.ReadAsStringAsync();
                return result;
            }
            catch
            { return ""; }
            finally
            {
                content = null;
                client = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Saves attendance as two half-day lists plus the school, standard, division and mobile
        /// identifiers. The three integer ids are sent as decimal text, for example 12 becomes
        /// "12".
        /// </summary>
        public async Task<string> InsertStudent(string _date, string _StudentFristHalflist, string _StudentSecondHalflist, int _school_id, int _standardId, int _divisionId, string _mobileNo)
        {
            FormUrlEncodedContent content = null;
            HttpClient client = null;
            try
            {
                var values = new List<KeyValuePair<string, string>>
             {
                    new KeyValuePair<string, string>("ActionType", "saveStudentAttendance"),
                    new KeyValuePair<string, string>("date",_date.ToString()),
                    new KeyValuePair<string, string>("StudentFristHalflist",_StudentFristHalflist),
                    new KeyValuePair<string, string>("StudentSecondHalflist",_StudentSecondHalflist),
                    new KeyValuePair<string, string>("school_id",_school_id.ToString()),
                    new KeyValuePair<string, string>("standardId",_standardId.ToString()),
                    new KeyValuePair<string, string>("divisionId",_divisionId.ToString()),
                    new KeyValuePair<string,string>("mobileNo",_mobileNo)
              };
                content = new FormUrlEncodedContent(values);
                client = new HttpClient();
                var response = client.PostAsync(Constants.SERVER_POST_URL, content).Result;
                String x = await response.Content.ReadAsStringAsync();
                x.Split(':');

                String result = await response.Content.ReadAsStringAsync();
                return result;
            }
            catch
            { return ""; }
            finally
            {
                content = null;
                client = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Asks the server for profile details for a mobile number and account type, and returns
        /// the raw reply or "" on any exception.
        /// </summary>
        public async Task<string> ProfileDetails(string _mobileNo, string _Type)
        {
            FormUrlEncodedContent content = null;
            try
            {
                var values = new List<KeyValuePair<string, string>>
             {
                    new KeyValuePair<string, string>("ActionType", "ProfileEmail"),
                    new KeyValuePair<string, string>("mobileNo",_mobileNo),
                    new KeyValuePair<string, string>("accountType",_Type)
              };
                content = new FormUrlEncodedContent(values);
                // The client is created inline and is not kept in a local, so the finally block
                // has only the content to clear.
                var response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result;
                return await response.Content.ReadAsStringAsync();
            }
            catch { return ""; }
            finally
            {
                content = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends a profile change for the given mobile number and account type. The Flag and Value
        /// fields are passed through unchanged, and their meaning is defined by the server for the
        /// "ChangeProfile" action.
        /// </summary>
        public async Task<string> ChangeProfileDetails(string _mobileNo, string _Type,string flag,string value)
        {
            FormUrlEncodedContent content = null;
            try
            {
                // The Flag and Value keys are capitalised, unlike the other keys. The server reads
                // form keys by exact name.
                var values = new List<KeyValuePair<string, string>>
             {
                    new KeyValuePair<string, string>("ActionType", "ChangeProfile"),
                    new KeyValuePair<string, string>("mobileNo",_mobileNo),
                    new KeyValuePair<string, string>("accountType",_Type),
                     new KeyValuePair<string, string>("Flag",flag),
                    new KeyValuePair<string, string>("Value",value)
              };
                content = new FormUrlEncodedContent(values);
                var response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result;
                return await response.Content.ReadAsStringAsync();
            }
            catch { return ""; }
            finally
            {
                content = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Issues an HTTP GET and returns the reply body. It has no try/catch, so network errors
        /// reach the awaiting caller as exceptions, unlike the posting methods, which return "".
        /// </summary>
        async Task<string> sendAssignment(int school_id, String mobileNo,String assignmentEntry,String filepath)
        {
            // The request URL, including its query values, is a fixed literal, so this call does
            // not build its query from the method arguments.
            var response = await new HttpClient().GetAsync("https://school.example/MobileServlet.html?ActionType=insertStudentAssingmentEntry&school_id=44&mobile_No=934&assignment_entry=beardful&file_path=E%3A%2Fbarcode.jpeg");
            return await response.Content.ReadAsStringAsync();
        }
    }
}
