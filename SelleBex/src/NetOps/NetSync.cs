/*
 * Sends form-encoded POST requests to the single server endpoint Constants.SERVER_POST_URL and
 * hands back what the server answers. Every request carries an "ActionType" field that names the
 * server operation; the remaining fields are that operation's parameters. The account and
 * attendance checks return the raw response text through a Task. The Fetch and Get methods block
 * on .Result, parse the JSON body with Newtonsoft.Json and return it as an untyped object. On any
 * exception those methods return string.Empty, so callers have to test what type they got back.
 * Each call builds its own HttpClient, and the methods share no state apart from the constant URL.
 */
using SelleBex.App_Code;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelleBex.NetOps
{
    partial class NetSync
    {
        /// <summary>
        /// Posts the mobile number, email, password and account type under ActionType
        /// "checkMobileNo" and returns the response body as text. The status code is never checked,
        /// so an error page from the server comes back as an ordinary string. There is no try
        /// block, so a network failure surfaces as an exception from the awaited task.
        /// </summary>
        public async static Task<string> checkMobileNO(string _mobileNo,string _emailEntry,string _passEntry,string _accountType)
        {
            
            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "checkMobileNo"),
                    new KeyValuePair<string, string>("mobileNo", _mobileNo),
                    new KeyValuePair<string, string>("emailId", _emailEntry),
                    new KeyValuePair<string, string>("password", _passEntry),
                     new KeyValuePair<string, string>("accountType", _accountType)
                };
            // The pairs are encoded in list order as an application/x-www-form-urlencoded body,
            // for example "ActionType=checkMobileNo&mobileNo=...&emailId=...". Reserved characters
            // are escaped, so an "@" in an email is sent as "%40" and a space becomes "+".
            var content = new FormUrlEncodedContent(values);

            // The inner await finishes once the response arrives, and the outer await reads the
            // whole body as a string. Neither step blocks the calling thread.
            return await (await new HttpClient().PostAsync(Constants.SERVER_POST_URL, content)).Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Synchronous counterpart of the account calls, using ActionType "updateEmailPass". Any
        /// failure comes back as "", whether it is a network error, a null argument (calling
        /// ToString on null throws NullReferenceException) or a blocked task faulting. Callers
        /// therefore cannot tell a failure from an empty server reply.
        /// </summary>
        public static string updateEmailPass(string _accountType,string _mobileNo,string _emailId,string _password)
        {
            // Starts as an empty body so that the finally block always has a non-null local to
            // clear, even if building the real values throws.
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();
            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "updateEmailPass"),
                        new KeyValuePair<string, string>("mobileNo", _mobileNo.ToString()),
                        new KeyValuePair<string, string>("emailId", _emailId.ToString()),
                        new KeyValuePair<string, string>("password", _password.ToString()),
                         new KeyValuePair<string, string>("accountType", _accountType.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                // .Result blocks the calling thread twice, first until the POST completes and then
                // until the body has been read. A failure in either task arrives as an
                // AggregateException, which the catch below turns into "".
                return new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

            }
            catch (Exception e)
            {
                return "";
            }
            finally
            {
                // The finally block runs after the return value has been computed, so clearing the
                // local and forcing a full garbage collection here does not change what the caller
                // receives. Every call to this method triggers a full collection.
                content = null;
                GC.Collect();
            }

            
        }

        /// <summary>
        /// Asks whether attendance already exists for a date, standard and division under
        /// ActionType "checkAtteAllready". The two ids are sent as their decimal text, so standard
        /// 3 and division 12 go out as "3" and "12".
        /// </summary>
        public  async static Task<string> checkAtteAllready(string _date,int _standard_id,int _division_id)
        {

            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "checkAtteAllready"),
                    new KeyValuePair<string, string>("date", _date),
                    new KeyValuePair<string, string>("standard_id", _standard_id.ToString()),
                    new KeyValuePair<string, string>("division_id", _division_id.ToString()),
                  };
            var content = new FormUrlEncodedContent(values);

            // PostAsync(...).Result blocks the calling thread until the POST completes, and only
            // the body read is actually awaited. If the request fails, the AggregateException from
            // .Result escapes the method through the returned task.
            return await new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Sends the same ActionType as checkAtteAllready but adds spec_id, sub_id and time and
        /// takes the division as a string. The only difference the server sees between the two
        /// calls is this larger field set. Calling ToString on any null string argument throws
        /// before a request is made.
        /// </summary>
        public async static Task<string> checkAtteAllreadycollege(string _date, int _standard_id,string _division_id, string _spec_id, string _sub_id,string _time)
        {

            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "checkAtteAllready"),
                    new KeyValuePair<string, string>("date", _date),
                    new KeyValuePair<string, string>("standard_id", _standard_id.ToString()),
                    new KeyValuePair<string, string>("division_id", _division_id.ToString()),
                    new KeyValuePair<string, string>("spec_id", _spec_id.ToString()),
                    new KeyValuePair<string, string>("sub_id", _sub_id.ToString()),
                    new KeyValuePair<string, string>("time", _time.ToString())
                  };
            var content = new FormUrlEncodedContent(values);

            return await new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Sends the login credentials under ActionType "loginFromserver", spelled exactly as the
        /// server expects it. Returns the raw response text, with the same blocking POST followed
        /// by an awaited read as the attendance checks.
        /// </summary>
        public  async static Task<string> loginFromServer(string emailEntry,string passEntry,string accountType)
        {

            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "loginFromserver"),
                    new KeyValuePair<string, string>("emailId", emailEntry),
                    new KeyValuePair<string, string>("password", passEntry),
                    new KeyValuePair<string, string>("accountType", accountType)
                };
            var content = new FormUrlEncodedContent(values);

            return await new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// The method body contains no await, so it runs synchronously and the task it returns has
        /// already completed by the time the caller gets it.
        /// </summary>
        public  async static Task saveHintStatus(bool isFristTime, string _accountType,string formName)
        {

            // isFristTime is encoded through bool.ToString(), so the server receives the
            // capitalized forms "True" or "False".
            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "saveLoginFristTimeHint"),
                    new KeyValuePair<string, string>("isFristTime", isFristTime.ToString()),
                    new KeyValuePair<string, string>("accountType", _accountType),
                    new KeyValuePair<string, string>("formName", formName)
                };
            var content = new FormUrlEncodedContent(values);


        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe any exception it raises. It
        /// has no await and runs synchronously to the end.
        /// </summary>
        public  async static void saveLanguageStatus(bool islanguageFristTime)
        {

            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "saveLanguageHint"),
                    new KeyValuePair<string, string>("islanguageFristTime", islanguageFristTime.ToString())
                };
            var content = new FormUrlEncodedContent(values);

        }

        /// <summary>
        /// Also async void. fristHalfe is encoded as "True" or "False", and studenId as its decimal
        /// text.
        /// </summary>
        public async static void savefristHalfAttendance(int studenId,bool fristHalfe)
        {
            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "savefristHalfAttendance"),
                    new KeyValuePair<string, string>("studenId", studenId.ToString()),
                    new KeyValuePair<string, string>("fristHalfe", fristHalfe.ToString())
                };
            var content = new FormUrlEncodedContent(values);

        }


        /// <summary>
        /// Contains no await, so everything, including the blocking POST and body read, runs
        /// synchronously on the caller's thread before the already-completed task is returned.
        /// Sends ActionType "forgotPassWord" with the mobile number and account type.
        /// </summary>
        public  async static Task<bool> forgotPassword(string _mobileNo,string _accountType)
        {

            var values = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "forgotPassWord"),
                    new KeyValuePair<string, string>("mobileNo", _mobileNo),
                     new KeyValuePair<string, string>("accountType", _accountType)

                };
            var content = new FormUrlEncodedContent(values);
            var response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

           
            return false;
            
        }

        /// <summary>
        /// Like forgotPassword, this runs synchronously despite being async. It sends only the
        /// email under ActionType "EmailPassword".
        /// </summary>
        public  async static Task<bool> PasswordMailSent(string _Email)
        {
            var values = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("ActionType", "EmailPassword"),
                new KeyValuePair<string, string>("emailId", _Email),
            };
            var content = new FormUrlEncodedContent(values);
            var response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

            return false;

        }

        /// <summary>
        /// Posts ActionType "DetailsFetch" and returns the parsed JSON. The result is a JToken tree
        /// when parsing succeeds, and the initial string.Empty when anything throws.
        /// </summary>
        public static object FetchSchoolDetails(string _mobileNo, string _accountType)
        {

            // Fallback result. Because it is a string rather than a parsed token, callers can
            // detect failure by checking the runtime type of the returned object.
            object answer = string.Empty;
            List<string> UnitsList = new List<string>();          
            List<string> SubUnitsList = new List<string>();
            

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();
            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "DetailsFetch"),
                        new KeyValuePair<string, string>("mobileNo", _mobileNo),
                        new KeyValuePair<string, string>("accountType", _accountType)
                        
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // The typed result is not returned. What this line does is make the method throw
                // when the body cannot be read as a JSON array of StudentDetails, for example a
                // plain error message or a single object. Control then goes to the catch, and the
                // caller gets string.Empty.
                var gotSchoolDetails = JsonConvert.DeserializeObject<List<StudentDetails>>(lsResponse);

                // Only reached if the typed parse succeeded. It parses the same text again without
                // a target type, giving a JArray for an array body, and that is what the caller
                // receives.
                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;
            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }

        }


        /// <summary>
        /// Same flow as FetchSchoolDetails, but with ActionType "FetchSchoolDetail". The response
        /// must again be readable as a list of StudentDetails, otherwise string.Empty comes back.
        /// </summary>
        public static object FetchSchoolDetail(string _mobileNo,string _accountType)
        {

            object answer = string.Empty;
            List<string> UnitsList = new List<string>();
            List<string> SubUnitsList = new List<string>();


            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();
            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "FetchSchoolDetail"),
                        new KeyValuePair<string, string>("mobileNo", _mobileNo),
                        new KeyValuePair<string, string>("accountType", _accountType)
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // Acts as a shape check. An array that does not fit StudentDetails throws here,
                // and the untyped parse below is skipped.
                var gotSchoolDetails = JsonConvert.DeserializeObject<List<StudentDetails>>(lsResponse);

                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;
            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }

        }

        /// <summary>
        /// Sends the school id and mobile number under ActionType "StudentNameFetch".
        /// Convert.ToString on an int gives its decimal text, so 7 goes out as "7".
        /// </summary>
        public static object FetchStudentName(int _schoolId,string _mobileNo)
        {

            object answer = string.Empty;
            List<string> UnitsList = new List<string>();
            List<string> SubUnitsList = new List<string>();


            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();
            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "StudentNameFetch"),
                        new KeyValuePair<string, string>("mobileNo", _mobileNo),
                        new KeyValuePair<string, string>("schoolId", Convert.ToString(_schoolId))
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // As in the other Fetch methods, this typed parse only decides whether the method
                // returns the parsed tree or falls through to string.Empty.
                var gotSchoolDetails = JsonConvert.DeserializeObject<List<StudentDetails>>(lsResponse);

                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;
            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }

        }

        /// <summary>
        /// Looks up a student by school, division, standard and name under ActionType
        /// "StudentIdFetch". The name travels in a field literally called "_StudentName".
        /// </summary>
        public static object FetchStudentId(int school_id,int division_id,int standard_id,string _StudentName)
        {

            object answer = string.Empty;
            List<string> UnitsList = new List<string>();
            List<string> SubUnitsList = new List<string>();


            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();
            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                       new KeyValuePair<string, string>("ActionType", "StudentIdFetch"),
                        new KeyValuePair<string, string>("school_id", school_id.ToString()),
                        new KeyValuePair<string, string>("division_id", division_id.ToString()),
                        new KeyValuePair<string, string>("standard_id", standard_id.ToString()),
                        new KeyValuePair<string, string>("_StudentName", _StudentName)

                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

               // Unlike the other Fetch methods, this one expects a single StudentDetails object.
               // A JSON array response throws here, and the caller then gets string.Empty.
               var gotSchoolDetails = JsonConvert.DeserializeObject<StudentDetails>(lsResponse);

                // The value returned is the untyped parse, normally a JObject when the typed check
                // above has passed.
                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;
            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }

        }

        /// <summary>
        /// Sends ActionType "GetTimeTable" with the school and student ids. There is no typed
        /// check, so any well-formed JSON is returned as a JToken.
        /// </summary>
        public static object getTimeTableImage(int school_id,int studentId)
        {
            //call the server to get current timetable image

            object answer = string.Empty;
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetTimeTable"),
                        new KeyValuePair<string, string>("school_id", school_id.ToString()),
                        new KeyValuePair<string, string>("studentId", studentId.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // A body that is not valid JSON makes this throw, and the catch then returns
                // string.Empty. The literal body "null" parses to null, so callers can receive
                // null as well as a token or a string.
                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;
            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }

        }

        /// <summary>
        /// Same pattern as getTimeTableImage, but with ActionType "getScoreImage". The response is
        /// parsed without a target type and returned as is.
        /// </summary>
        public static object getScoreImage(int school_id, int studentId)
        {
            //call the server to get current Score image

            object answer = string.Empty;
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "getScoreImage"),
                        new KeyValuePair<string, string>("school_id", school_id.ToString()),
                        new KeyValuePair<string, string>("studentId", studentId.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // Invalid JSON ends in the catch, so callers see string.Empty rather than the raw
                // body text.
                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;
            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }

        }

        /// <summary>
        /// Sends ActionType "GetEventDetails", which is the name of a different method in this
        /// class. GetEventDetails below actually sends "GetEventDesc", so the two methods call
        /// different server operations.
        /// </summary>
        public static object fetchEventDetails(int school_id, int studentId)
        {
            object answer = string.Empty;
            List<string> UnitsList = new List<string>();
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetEventDetails"),
                        new KeyValuePair<string, string>("school_id", school_id.ToString()),
                        new KeyValuePair<string, string>("studentId", studentId.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // The result is returned untyped, so callers navigate the JToken themselves
                // instead of receiving ItemClass objects.
                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;
            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }

        }

        /// <summary>
        /// Fetches a student's events under ActionType "GetEventList" and, on success, returns a
        /// List&lt;ItemClass&gt; typed as object. Callers must cast it back. On failure they
        /// receive string.Empty.
        /// </summary>
        public static object GetEventList(int _studentId)
        {
            object answer = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetEventList"),
                        new KeyValuePair<string, string>("studentId", _studentId.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;
               
                // A JSON array whose elements map onto ItemClass becomes the list. If the body is
                // the literal "null", the list is null and that null is what gets returned.
                var answer1 = JsonConvert.DeserializeObject<List<ItemClass>>(lsResponse);
                answer = answer1;

                return answer;




            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends a single event id under ActionType "GetEventDesc" and returns the untyped JSON
        /// parse, or string.Empty on any failure.
        /// </summary>
        public static object GetEventDetails(string _eventId)
        {
            object answer = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetEventDesc"),
                        new KeyValuePair<string, string>("eventId", _eventId)
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // Any well-formed JSON is accepted, object or array. The caller has to know the
                // shape the server sends back.
                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;




            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Fetches the knowledge entries for a school under ActionType "GetKnowledgeList". The
        /// result is a List&lt;ItemClass&gt; typed as object, or string.Empty on failure.
        /// </summary>
        public static object GetKnowledgeList(int _school_id)
        {
            object answer = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetKnowledgeList"),
                        new KeyValuePair<string, string>("school_id", _school_id.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // The server's array has to fit ItemClass. A single object or an error string
                // throws, and the method returns string.Empty.
                var answer1 = JsonConvert.DeserializeObject<List<ItemClass>>(lsResponse);
                answer = answer1;

                return answer;




            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends the knowledge id under the field name "eventId", the same field name
        /// GetEventDetails uses, with ActionType "GetKnowledgeDesc".
        /// </summary>
        public static object GetKnowledgeDetails(string _KnowledgeId)
        {
            object answer = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetKnowledgeDesc"),
                        new KeyValuePair<string, string>("eventId", _KnowledgeId)
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;

                // Returned untyped, like GetEventDetails, so both detail calls give back a JToken
                // rather than ItemClass objects.
                answer = JsonConvert.DeserializeObject(lsResponse);

                return answer;




            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches a student's assignments under ActionType "GetAssignmentList" and returns a
        /// List&lt;ItemClass&gt; as object, or string.Empty on failure.
        /// </summary>
        public static object GetAssignmentList(int _studentId)
        {
            object answer = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetAssignmentList"),
                        new KeyValuePair<string, string>("studentId", _studentId.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;
               // The server must send an array. A lone JSON object cannot be read as
               // List<ItemClass> and ends in the catch.
               var answer1 = JsonConvert.DeserializeObject<List<ItemClass>>(lsResponse);
                answer = answer1;

                return answer;




            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Fetches one assignment under ActionType "GetAssignmentDesc". Calling ToString on the
        /// string id throws NullReferenceException when it is null, and that case also returns
        /// string.Empty.
        /// </summary>
        public static object GetAssignmentDesc(string _assignmentId)
        {
            object answer = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "GetAssignmentDesc"),
                        new KeyValuePair<string, string>("assignmentId", _assignmentId.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;
                // Even a single assignment's details are parsed as List<ItemClass>. The server has
                // to wrap them in an array, for example a one-element array, or this throws.
                var answer1 = JsonConvert.DeserializeObject<List<ItemClass>>(lsResponse);
                answer = answer1;

                return answer;




            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Sends the date string and student id under ActionType "transportDetailsFetch". The date
        /// is passed through in whatever format the caller supplies.
        /// </summary>
        public static object transportDetailsFetch(string _date, int _studentId)
        {
            object answer = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient loClient = new HttpClient();

            try
            {
                var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("ActionType", "transportDetailsFetch"),
                        new KeyValuePair<string, string>("date", _date.ToString()),
                        new KeyValuePair<string, string>("studentId", _studentId.ToString())
                    };
                content = new FormUrlEncodedContent(values);
                string lsResponse = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result.Content.ReadAsStringAsync().Result;
                // Returns a List<TransportDetails> typed as object. A response that does not fit
                // that list ends in the catch, and the caller then gets string.Empty instead.
                var answer1 = JsonConvert.DeserializeObject<List<TransportDetails>>(lsResponse);
               
                answer = answer1;

                return answer;




            }
            catch (Exception e)
            {
                return answer;
            }
            finally
            {

                content = null;
                // Forces a full garbage collection after every transport lookup, just as every
                // other Fetch and Get method in this class does.
                GC.Collect();
            }
        }

    }
}
