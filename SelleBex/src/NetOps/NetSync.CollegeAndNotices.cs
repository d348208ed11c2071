/*
 * Wraps school and college server actions as static calls. Each method packs its arguments into
 * URL-encoded form fields, with an ActionType field naming the server operation, posts them to
 * Constants.SERVER_POST_URL and blocks until the reply arrives. Methods that return a string hand
 * back the raw response body, or an empty string if anything throws. Methods that return object
 * deserialize the body with Newtonsoft.Json into a typed list or a JSON token tree, and fall back
 * to string.Empty or false on failure. The calls share no state and need no particular order; each
 * one builds its own HttpClient and ends by forcing a garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelleBex.App_Code;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using SelleBex.NetOps;
using static SelleBex.NetOps.NetSync;

namespace SelleBex.NetOps
{
    partial class NetSync
    {
        /// <summary>
        /// Sends a ProfileChange action for the record keyed by _Id and _Type, passes flag and
        /// value through unchanged, and returns the server's reply text. An empty string means some
        /// step threw.
        /// </summary>
        public static async Task<String> ChangeProfile(string _mobileNo, string _Type, string flag, string value)
        {
            // This empty placeholder is replaced once the real field list has been built below.
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "ProfileChange"));
                // The server matches keys by exact spelling, so a rename here, including the
                // leading underscores, changes what the server receives.
                values.Add(new KeyValuePair<string, string>("_Id", _mobileNo));
                values.Add(new KeyValuePair<string, string>("_Type", _Type));
                // ToString on a string returns the same text. A null flag throws
                // NullReferenceException here, and the catch turns that into an empty result.
                values.Add(new KeyValuePair<string, string>("flag", flag.ToString()));
                values.Add(new KeyValuePair<string, string>("value", value));

                // The field order in the list is the order in which the pairs are encoded into the
                // body.
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                // The call blocks on .Result, and no await occurs, so the whole round trip runs on
                // the caller's thread and the returned Task is already complete. A connection or
                // timeout failure arrives wrapped in an AggregateException, which the catch
                // absorbs.
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // PostAsync does not throw on a non-success HTTP status, so the body of an error
                // response is returned as if it were a normal reply.
                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                // Every failure, from a null argument to a network error, collapses into an empty
                // string. Callers cannot tell a failure apart from a server that replied with
                // nothing.
                return "";
            }
            finally
            {
                // The finally runs on both paths after the return value has been captured. It
                // drops the form content reference and forces a full garbage collection on every
                // call, so the result is never affected.
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Builds the same five fields as UploadNotificationDetails. The only difference is the
        /// ActionType value with a trailing 1, which selects a separate server action.
        /// </summary>
        public static async Task<String> UploadNotificationDetailsiOS(string mobileNo,
                                                     int school_id,
                                                     string assignmentEntry, string filepath)
        {
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "AssignmentInformationEntry1"));
                values.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));
                // The int school id is turned into plain digits, for example 42 becomes "42",
                // because form fields carry only text.
                values.Add(new KeyValuePair<string, string>("schoolId", school_id.ToString()));
                // filepath is sent as text only. This call uploads no file bytes.
                values.Add(new KeyValuePair<string, string>("filepath", filepath));
                values.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Posts an AssignmentInformationEntry action with the sender's mobile number, school id, a
        /// path string and the entry text, and returns the reply body, or an empty string on
        /// failure.
        /// </summary>
        public static async Task<String> UploadNotificationDetails(string mobileNo,
                                                    int school_id,
                                                    string assignmentEntry, string filepath)
        {
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "AssignmentInformationEntry"));
                values.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));
                values.Add(new KeyValuePair<string, string>("schoolId", school_id.ToString()));
                values.Add(new KeyValuePair<string, string>("filepath", filepath));
                // assignmentEntry is sent last, after filepath. The server reads the fields by
                // key, not by position.
                values.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Posts FetchStudentList with the caller's Id and Type and returns the raw JSON text.
        /// Unlike the object-returning methods, this one leaves parsing to the caller.
        /// </summary>
        public static async Task<String> Student_list(string _Id, string _Type)
        {
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "FetchStudentList"));
                // These keys are "Id" and "Type" without underscores, unlike ChangeProfile's "_Id"
                // and "_Type". Each action expects its own spelling.
                values.Add(new KeyValuePair<string, string>("Id", _Id));
                values.Add(new KeyValuePair<string, string>("Type", _Type));


                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// This is the only string-returning method here that is not async. Callers get a plain
        /// string and block for the full round trip.
        /// </summary>
        public static string readnotification(string _accountType, string notificationid, string studid)
        {
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "readnotification"));
                // ToString on these string arguments changes nothing, but a null argument throws
                // here, and the catch turns that into an empty string.
                values.Add(new KeyValuePair<string, string>("accountType", _accountType.ToString()));
                values.Add(new KeyValuePair<string, string>("notificationid", notificationid.ToString()));
                values.Add(new KeyValuePair<string, string>("studid", studid.ToString()));


                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Deserializes the reply into a List of ItemClass. The declared return type is object, so
        /// callers must cast, and on failure they receive string.Empty instead of a list.
        /// </summary>
        public static object GetUrlListByStd(string _mobileNo, string _Schoolid)
        {
            // Seeded with string.Empty so that the catch has a defined value to return when the
            // request or the parse fails.
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "GetUrlListByStd"));
                values.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                values.Add(new KeyValuePair<string, string>("_Schoolid", _Schoolid));
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // A body of literal JSON null gives null here rather than string.Empty. Malformed
                // JSON throws a JsonException subtype, which the catch below handles.
                obj = JsonConvert.DeserializeObject<List<ItemClass>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends a type and a school id under the Getcategorylist action and returns a List of
        /// StudentDetails, or string.Empty on failure.
        /// </summary>
        public static object Getcategorylist(string type, string schoolid)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "Getcategorylist"));
                values.Add(new KeyValuePair<string, string>("type", type));
                values.Add(new KeyValuePair<string, string>("schoolid", schoolid));
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // Category rows are mapped onto StudentDetails, so only properties that
                // StudentDetails declares keep their values. By default Newtonsoft ignores JSON
                // fields that have no matching member.
                obj = JsonConvert.DeserializeObject<List<StudentDetails>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /*******************************NOTIFICATION FOR THE TEACHER OR THE PRINCIPAL*******************/

        public static async Task<String> PrincipalNotificaionPTPost(string _action, string _emailId, string _Title, string _knowledgeEntry, string selectionName, string selectRows, string url)
        {
            // PrincipalNotificaionPTPost posts an InsertNotificationForPrincipalAndTeacher action
            // carrying the title, the entry text, the selection values and a url, and returns the
            // reply text, or an empty string on failure.
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "InsertNotificationForPrincipalAndTeacher"));
                // _action travels as its own field next to the fixed ActionType, so the server
                // receives both values.
                values.Add(new KeyValuePair<string, string>("_action", _action));
                values.Add(new KeyValuePair<string, string>("_emailId", _emailId));
                values.Add(new KeyValuePair<string, string>("_Title", _Title));
                values.Add(new KeyValuePair<string, string>("_knowledgeEntry", _knowledgeEntry));
                // Some wire keys differ from the parameter names: selectionName is sent as
                // _seletionType and selectRows as _selectRowType. Keep these spellings, because
                // the server reads them as written.
                values.Add(new KeyValuePair<string, string>("_seletionType", selectionName));
                values.Add(new KeyValuePair<string, string>("_selectRowType", selectRows));
                // url is passed as given. It is not encoded beyond the form encoding that
                // FormUrlEncodedContent applies to every value.
                values.Add(new KeyValuePair<string, string>("url", url));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends the caller's _studentlist string as a single form field, so any list formatting
        /// must already be done by the caller.
        /// </summary>
        public static object GetSelectedTeacherList(string _studentlist)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "GetSelectedTeacherList"));
                values.Add(new KeyValuePair<string, string>("_studentlist", _studentlist));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // Teacher rows are mapped onto StudentDetails, the same type used for student,
                // category and attendance list replies in this class.
                obj = JsonConvert.DeserializeObject<List<StudentDetails>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Matches GetSelectedTeacherList except for the ActionType, so the same _studentlist value
        /// is answered by a different server action.
        /// </summary>
        public static object GetSelectedCategoryList(string _studentlist)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "GetSelectedCategoryList"));
                values.Add(new KeyValuePair<string, string>("_studentlist", _studentlist));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // On success the result is a List of StudentDetails, and on any failure it is
                // string.Empty. Callers should test the runtime type before they cast.
                obj = JsonConvert.DeserializeObject<List<StudentDetails>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Fetches details for one notification under the given Type and returns a List of
        /// ItemClass, or string.Empty on failure.
        /// </summary>
        public static object GetNotificationPTDetails(string _notificationId, string Type)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "GetNotificationPTDetails"));
                // The notification id goes out under the key eventId, not notificationid as in
                // readnotification.
                values.Add(new KeyValuePair<string, string>("eventId", _notificationId));
                values.Add(new KeyValuePair<string, string>("Type", Type));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // ItemClass is also used by GetUrlListByStd, so both replies must carry a
                // compatible JSON shape.
                obj = JsonConvert.DeserializeObject<List<ItemClass>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Asks for the specializations of a standard within a school and returns the parsed reply
        /// without a fixed type.
        /// </summary>
        public static object FetchSpecialization(string _standardid, string _school_id)
        {
            object obj = string.Empty;
            List<string> standardIdList = new List<string>();
            List<string> standardStringList = new List<string>();
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "FetchSpecialization"));
                values.Add(new KeyValuePair<string, string>("standard_id", _standardid));
                values.Add(new KeyValuePair<string, string>("school_id", _school_id));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // DeserializeObject without a type argument returns a Newtonsoft JToken, for
                // example a JArray for a JSON array. Callers must walk the token tree instead of
                // casting to a typed list.
                obj = JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Adds spec_id to the fields that FetchSpecialization sends, so the server can answer with
        /// the subjects of one standard and specialization. The reply comes back as an untyped JSON
        /// token, or as string.Empty on failure.
        /// </summary>
        public static object FetchSubject(string _standardid,string _spec_id, string _school_id)
        {
            object obj = string.Empty;
            List<string> standardIdList = new List<string>();
            List<string> standardStringList = new List<string>();
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "FetchSubject"));
                values.Add(new KeyValuePair<string, string>("standard_id", _standardid));
                // spec_id is usually an id taken from the FetchSpecialization reply, but this
                // method does not check that.
                values.Add(new KeyValuePair<string, string>("spec_id", _spec_id));
                values.Add(new KeyValuePair<string, string>("school_id", _school_id));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                obj = JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Saves one lecture's attendance. The present and absent lists travel as strings the
        /// caller has already formatted, and standard, division, specialization, subject and time
        /// identify the session. Returns the reply text, or an empty string on failure.
        /// </summary>
        public static async Task<string> saveStudentAttendanceCollege(string _date,
            string _StudentFristHalPresent,
            string _StudentFristHalAbsent,
            int _school_id,
            int _standardId,
            string _divisionId,
            string _mobileNo,
            string _spec_id,
            string _sub_id,
            string _time
            )
        {

            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "SaveStudAttendanceCollege"));
                values.Add(new KeyValuePair<string, string>("date", _date));
                // The int standard and school ids are sent as decimal text. The division id is
                // already a string and goes out as given.
                values.Add(new KeyValuePair<string, string>("standard_id", _standardId.ToString()));
                values.Add(new KeyValuePair<string, string>("division_id", _divisionId));
                values.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                values.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                // The caller's present and absent lists are sent under the FirstHalf keys. No
                // other attendance lists are sent by this method.
                values.Add(new KeyValuePair<string, string>("FirstHalfPresentList", _StudentFristHalPresent));
                values.Add(new KeyValuePair<string, string>("FirstHalfAbsentList", _StudentFristHalAbsent));
                values.Add(new KeyValuePair<string, string>("specId", _spec_id));
                values.Add(new KeyValuePair<string, string>("subId", _sub_id));
                // _time is sent as the caller's text. It is not parsed or checked here.
                values.Add(new KeyValuePair<string, string>("time", _time));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Returns the server's reply text for a school id unchanged, or an empty string on
        /// failure. The format of the reply is set by the server.
        /// </summary>
        public static async Task<string> checkisCollege(string _schoolID)
        {
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "checkisCollege"));
                values.Add(new KeyValuePair<string, string>("schoolId", _schoolID));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Fetches the college student list for a date, standard, division, specialization, subject
        /// and time slot as a List of StudentDetails.
        /// </summary>
        public static object GetStudListCollege(string _date, int _standard_id, string _division_id,string _spec_id,string _sub_id, string _time)
        {
            // Parsing happens before the try block, so an unparseable _date throws FormatException
            // straight to the caller instead of returning string.Empty. The parse follows the
            // current culture, and a null _date gives DateTime.MinValue.
            DateTime dt = Convert.ToDateTime(_date);
            var year = dt.Year;
            var month = dt.Month;
            var day = dt.Day;
            // DaysInMonth returns 28 to 31, for example 29 for February in a leap year.
            int daysInMonth = DateTime.DaysInMonth(year, month);
            string Query = "";
            // The query text is built only when _division_id equals "NoDiv" by an ordinal,
            // case-sensitive match. For any other division Query stays empty.
            if (_division_id == "NoDiv")
            {
                // REPLACE strips question marks from student names. Each CASE maps a stored 'true'
                // to P and 'false' to A, and any other stored value becomes NULL, because there is
                // no ELSE branch.
                Query = Query + "select man.Student_id,REPLACE(ci.student_name,'?','')as Student_Name, ";
                Query = Query + " 'Status1' = CASE WHEN present_first_half = 'true' THEN 'P' ";
                Query = Query + " WHEN present_first_half = 'false'  THEN 'A' END , ";
                Query = Query + " 'Status2' = CASE  WHEN present_second_half = 'true'  THEN 'P' ";
                Query = Query + " WHEN present_second_half = 'false'  THEN 'A' END ";
                Query = Query + " from manage_attendance_new man inner join classroom_info ci on man.Student_id=ci.student_id ";
                // dt is written back as dd/MM/yyyy to match SQL Server style 103, so admission
                // dates compare as real dates and students admitted after the chosen day drop out.
                // Roll numbers are cast to int, so roll 10 sorts after roll 9 rather than after
                // roll 1.
                Query = Query + " where day=" + day + " and month=" + month + " and year="+year+" and man.specialization_id="+ _spec_id + "" +
                        "  and man.standard_id="+ _standard_id + " and ci.isLeft=0 and man.subject_id='"+_sub_id+"' and man.time='"+_time+"'" +
                        " and CONVERT(date,ci.DateOfAdmission,103) <= CONVERT(date,'"+ dt.ToString("dd/MM/yyyy") +"',103)" +
                        " order by cast(ci.student_rollno as int)";
            }
            
                object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "GetStudListCollege"));
                values.Add(new KeyValuePair<string, string>("date", _date));
                values.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                // A null _division_id throws NullReferenceException at this ToString, and the
                // catch turns that into string.Empty.
                values.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));
                values.Add(new KeyValuePair<string, string>("specId", _spec_id));
                values.Add(new KeyValuePair<string, string>("subId", _sub_id));
                values.Add(new KeyValuePair<string, string>("time", _time));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // The server reply is parsed into StudentDetails rows. Invalid JSON sends control
                // to the catch, which returns string.Empty.
                obj = JsonConvert.DeserializeObject<List<StudentDetails>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }



        /// <summary>
        /// Sends the same eleven fields as saveStudentAttendanceCollege but under
        /// UpdateStudAttendanceCollege, so the server handles it as an update rather than a save.
        /// </summary>
        public static async Task<string> updateAttendanceCollege(string _date,
            string _StudentFristHalPresent,
            string _StudentFristHalAbsent,
            int _school_id,
            int _standardId,
            string _divisionId,
            string _mobileNo,
            string _spec_id,
            string _sub_id,
            string _time
            )
        {
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                // This ActionType is the only field that sets this call apart from
                // saveStudentAttendanceCollege.
                values.Add(new KeyValuePair<string, string>("ActionType", "UpdateStudAttendanceCollege"));
                values.Add(new KeyValuePair<string, string>("date", _date));
                values.Add(new KeyValuePair<string, string>("standard_id", _standardId.ToString()));
                values.Add(new KeyValuePair<string, string>("division_id", _divisionId));
                values.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                values.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                values.Add(new KeyValuePair<string, string>("FirstHalfPresentList", _StudentFristHalPresent));
                values.Add(new KeyValuePair<string, string>("FirstHalfAbsentList", _StudentFristHalAbsent));
                values.Add(new KeyValuePair<string, string>("specId", _spec_id));
                values.Add(new KeyValuePair<string, string>("subId", _sub_id));
                values.Add(new KeyValuePair<string, string>("time", _time));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Requests the attendance status for one session and returns a List of StudentDetails, or
        /// string.Empty on failure.
        /// </summary>
        public static object AttendanceStatusCollege(string _date, int _standard_id, string _division_id, string _spec_id,string _sub_id,string _time1)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "AttendanceStatusCollege"));
                values.Add(new KeyValuePair<string, string>("date", _date));
                values.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                values.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));
                values.Add(new KeyValuePair<string, string>("specId", _spec_id));
                values.Add(new KeyValuePair<string, string>("subId", _sub_id));
                // The parameter _time1 is sent under the same time key that the other college
                // lookups use.
                values.Add(new KeyValuePair<string, string>("time", _time1));

                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                obj = JsonConvert.DeserializeObject<List<StudentDetails>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends the same six session fields as GetStudListCollege under its own
        /// GetStudListStdDivCollege action, and parses the reply into StudentDetails.
        /// </summary>
        public static object GetStudListStdDivCollege(string _date, int _standard_id, string _division_id, string _spec_id,string _sub_id,string _time)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "GetStudListStdDivCollege"));
                values.Add(new KeyValuePair<string, string>("date", _date));
                values.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                values.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));
                values.Add(new KeyValuePair<string, string>("specId", _spec_id));
                values.Add(new KeyValuePair<string, string>("subId", _sub_id));
                values.Add(new KeyValuePair<string, string>("time", _time));
                // The form content is built right after the last field is added. Fields added
                // after this point would not be sent.
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                obj = JsonConvert.DeserializeObject<List<StudentDetails>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Returns StudentDetails rows for a session, or string.Empty on failure.
        /// </summary>
        public static object GetStudListCollegeBySpecialization(string _date, int _standard_id, string _division_id, string _spec_id,string _sub_id,string _time1)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                // This posts the GetStudListCollege action with the same seven fields as
                // GetStudListCollege, so equal arguments get the same server handling. It skips
                // that method's local date parsing, so a bad _date here is simply sent on.
                values.Add(new KeyValuePair<string, string>("ActionType", "GetStudListCollege"));
                values.Add(new KeyValuePair<string, string>("date", _date));
                values.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                values.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));
                values.Add(new KeyValuePair<string, string>("specId", _spec_id));
                values.Add(new KeyValuePair<string, string>("subId", _sub_id));
                values.Add(new KeyValuePair<string, string>("time", _time1));
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                obj = JsonConvert.DeserializeObject<List<StudentDetails>>(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                return obj;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Returns a List of CollegeAttendanceRow on success. On failure it returns the boolean
        /// false, not string.Empty, so callers must handle a bool result here.
        /// </summary>
        public static object StudentAttendanceFetchCollege(int _studentId, string _month, string _year,string _sub_id)
        {
            // Seeded with string.Empty, but success overwrites it and failure returns false.
            // Callers see a list, null for a JSON null body, or false.
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "StudentAttendanceFetchCollege"));
                values.Add(new KeyValuePair<string, string>("_studentId", _studentId.ToString()));
                // _month and _year are passed through as the caller's strings. This method does no
                // range or format check on them.
                values.Add(new KeyValuePair<string, string>("_month", _month));
                values.Add(new KeyValuePair<string, string>("_year", _year));
                values.Add(new KeyValuePair<string, string>("_sub_id", _sub_id));
                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // Each element of the JSON array becomes one CollegeAttendanceRow. A JSON object
                // instead of an array makes the parse throw, which leads to false.
                obj = JsonConvert.DeserializeObject<List<CollegeAttendanceRow>>(response.Content.ReadAsStringAsync().Result);

                return obj;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                _send = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends two ids under StudentSubjectFetchCollege and returns the reply as an untyped JSON
        /// token.
        /// </summary>
        public static object StudentSubjectFetchCollege(int _studentId,int school_id)
        {
            object obj = string.Empty;
            FormUrlEncodedContent _send = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                values.Add(new KeyValuePair<string, string>("ActionType", "StudentSubjectFetchCollege"));
                values.Add(new KeyValuePair<string, string>("standard_id", _studentId.ToString()));
                // school_id is written as decimal text from the int argument.
                values.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));


                _send = new FormUrlEncodedContent(values);

                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, _send).Result;

                // Untyped parsing gives a JToken, usually a JArray for a list reply, which callers
                // must inspect themselves.
                obj = JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                return obj;
            }
            catch (Exception ex)
            {
                // On failure this returns false, unlike FetchSpecialization and FetchSubject,
                // which return string.Empty, so callers must check for a bool.
                return false;
            }
            finally
            {
                // As in every method here, the finally runs after the result is fixed, then drops
                // the content reference and forces a collection.
                _send = null;
                GC.Collect();
            }
        }
    }
}
