/*
 * Sends form posts to the one server endpoint Constants.SERVER_POST_URL, where the ActionType
 * field in each form picks the server operation, and hands the reply back to the caller.
 * Registration and checkIsResign build multipart forms, while the attendance checks, notification
 * count and student lookups build URL-encoded forms. The async methods return the reply text, or
 * "failed" when anything throws. The two object-returning methods block until the reply arrives
 * and return a deserialized StudentDetails list, or string.Empty on error. No state is shared
 * between calls, since each method creates its own HttpClient and form content.
 */
using SelleBex.App_Code;
using SelleBex.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace SelleBex.NetOps
{
    partial class NetSync
    {
        /// <summary>
        /// Posts the mobile number, email, password and account type, and turns the reply into one
        /// of three results. A reply starting with "success" yields the text after the first colon,
        /// and "AllReadyRegister" is passed through unchanged. Any other reply, or any exception,
        /// yields "failed".
        /// </summary>
        public async static Task<string> Registration(string mobileNo, string emailEntry, string passEntry, string accountType)
        {
            HttpClient client = new HttpClient();
            MultipartFormDataContent multipartFormData = new MultipartFormDataContent();

            StringContent content = new StringContent("");

            try
            {
                // The ActionType part names the server operation, so registration is carried out
                // under the "mobileNoCheck" action.
                content = new StringContent("mobileNoCheck");
                content.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                multipartFormData.Add(content, "mobileNoCheck");

                content = new StringContent(mobileNo);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_mobileNo\"");
                multipartFormData.Add(content, mobileNo);

                content = new StringContent(emailEntry);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_emailEntry\"");
                multipartFormData.Add(content, emailEntry);

                content = new StringContent(passEntry);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_passEntry\"");
                multipartFormData.Add(content, passEntry);

                content = new StringContent(accountType);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_accountType\"");
                multipartFormData.Add(content, accountType);

                var requestUri = Constants.SERVER_POST_URL;
                var result = await client.PostAsync(requestUri, multipartFormData);

                var resultContent = await result.Content.ReadAsStringAsync();

                // Splitting on ':' separates the status word from its payload. For example,
                // "success:1045" gives ["success", "1045"] and the method returns "1045". With
                // "success:a:b" only "a" comes back, because later pieces are dropped.
                string[] arrResult = resultContent.Split(':');

                // A bare "success" reply with no colon leaves no second element, so arrResult[1]
                // throws and the catch below returns "failed".
                if (arrResult[0] == "success")
                    return arrResult[1];
                else if (arrResult[0] == "failed")
                    return "failed";

                else if (arrResult[0] == "AllReadyRegister")
                    return "AllReadyRegister";

                // Any first token the branches above do not recognise is reported to the caller as
                // "failed".
                return "failed";

            }
            catch (Exception ex)
            {
                // Network errors, bad replies and index errors all end up here, so callers see a
                // single "failed" value for every kind of fault.
                return "failed";
            }
            finally
            {
                content = null;
                multipartFormData = null;
                client = null;
                GC.Collect();
            }

        }
        /// <summary>
        /// Asks the server whether attendance has already been recorded for a date, standard and
        /// division. The reply body is returned unparsed, so the caller has to interpret whatever
        /// the server sends.
        /// </summary>
        public async static Task<string> checkAttendanceAlreadyExists(string _date, int _standard_id, int _division_id)
        {
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                // Post Data  
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "checkAtteAllready"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                // The integer ids are sent as their decimal text, so for example 7 is posted as
                // "7".
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));

                content = new FormUrlEncodedContent(postData);
                client = new HttpClient();

                var result = client.PostAsync(Constants.SERVER_POST_URL, content).Result;

                var resultContent = await result.Content.ReadAsStringAsync();

                string[] arrResult = resultContent.Split(':');

                return await result.Content.ReadAsStringAsync();

            }
            catch (Exception ex)
            {
                // The caller cannot tell this exception result apart from a server reply whose
                // body is also "failed".
                return "failed";
            }
            finally
            {
                content = null;
                client = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// College form of the attendance check. It adds specialisation, subject and time fields,
        /// and takes the division id as a string instead of an int. The reply text is returned as
        /// it stands, and any exception gives "failed".
        /// </summary>
        public async static Task<string> checkAttendanceAlreadyExistsCollege(string _date, int _standard_id, string _division_id, string _spec_id, string _sub_id, string _time)
        {
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                // Post Data  
                var postData = new List<KeyValuePair<string, string>>();
                // The "checkAtteAllreadyCollege" action keeps the server from confusing these
                // requests with the school-level check above.
                postData.Add(new KeyValuePair<string, string>("ActionType", "checkAtteAllreadyCollege"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("spec_id", _spec_id));
                postData.Add(new KeyValuePair<string, string>("sub_id", _sub_id));
                postData.Add(new KeyValuePair<string, string>("time", _time));


                content = new FormUrlEncodedContent(postData);
                client = new HttpClient();

                var result = client.PostAsync(Constants.SERVER_POST_URL, content).Result;

                var resultContent = await result.Content.ReadAsStringAsync();

                string[] arrResult = resultContent.Split(':');

                return await result.Content.ReadAsStringAsync();

            }
            catch (Exception ex)
            {
                return "failed";
            }
            finally
            {
                content = null;
                client = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Posts a mobile number under the "checkIsResign" action and returns the server's raw
        /// reply, or "failed" if anything throws.
        /// </summary>
        public async static Task<string> checkIsResign(string _mobileNo)
        {
            HttpClient client = new HttpClient();
            MultipartFormDataContent multipartFormData = new MultipartFormDataContent();

            StringContent content = new StringContent("");

            try
            {
                content = new StringContent("checkIsResign");
                content.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                multipartFormData.Add(content, "checkIsResign");

                content = new StringContent(_mobileNo);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_mobileNo\"");
                multipartFormData.Add(content, _mobileNo);


                var requestUri = Constants.SERVER_POST_URL;
                var result = await client.PostAsync(requestUri, multipartFormData);

                var resultContent = await result.Content.ReadAsStringAsync();

                string[] arrResult = resultContent.Split(':');

                return await result.Content.ReadAsStringAsync();

            }
            catch (Exception ex)
            {
                return "failed";
            }
            finally
            {
                content = null;
                multipartFormData = null;
                client = null;
                GC.Collect();
            }

        }
        /// <summary>
        /// Requests a notification count and returns the reply body as text. The caller must
        /// convert that text to a number, and must also handle the "failed" result.
        /// </summary>
        public async static Task<string> NotificationCount(int _StudentId)
        {
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());

            HttpClient client = new HttpClient();
            try
            {
                // Post Data  
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "NotificationCount"));
                // The method's _StudentId argument is posted under the key "standard_id".
                postData.Add(new KeyValuePair<string, string>("standard_id", _StudentId.ToString()));


                content = new FormUrlEncodedContent(postData);
                client = new HttpClient();

                var result = client.PostAsync(Constants.SERVER_POST_URL, content).Result;

                var resultContent = await result.Content.ReadAsStringAsync();

                string[] arrResult = resultContent.Split(':');

                return await result.Content.ReadAsStringAsync();

            }
            catch (Exception ex)
            {
                return "failed";
            }
            finally
            {
                content = null;
                client = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Holds event and notice data from server JSON. Every value, including ids and dates, is
        /// kept as a string, so callers parse those fields themselves.
        /// </summary>
        public class ItemClass
        {
            #region ------ Event ---------

            public string event_name { get; set; }
            public string id { get; set; }
            public string event_date { get; set; }
            public string school_id { get; set; }
            public string title { get; set; }
            public string msg { get; set; }
            public string url { get; set; }
            public string created { get; set; }
            public string created_at  { get; set; }

            public string profile_pictureName { get; set; } //profile_pictureName
            public string priniciple_mobileno { get; set; } //priniciple_mobileno
            public string teacher_name { get; set; } //teacher_name
            public string url1 { get; set; } //url1

            #endregion ------ Event ---------


        }

        /// <summary>
        /// One row of college attendance, with the month count, subject, time, date, status and
        /// subject id all held as strings.
        /// </summary>
        public class CollegeAttendanceRow
        {
            public string monthcount { get; set; }
            public string sub { get; set; }
            public string time { get; set; }
            public string date { get; set; }
            public string Status { get; set; }
            public string subId { get; set; }
        }

        /// <summary>
        /// Runs synchronously, because it waits on .Result for both the request and the body read,
        /// and so blocks the calling thread until the server answers. It returns an object that is
        /// either a List&lt;StudentDetails&gt; or string.Empty, so callers must check its type
        /// before casting.
        /// </summary>
        public static object StudentAttendanceStatusCollege(string _date, int _studentId, string _subId)
        {
            // string.Empty is the fallback value that the catch returns when the request or
            // deserialization fails.
            object resultContent = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "StudentAttendanceStatusCollege"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("studentId", _studentId.ToString()));
                postData.Add(new KeyValuePair<string, string>("subId", _subId));


                content = new FormUrlEncodedContent(postData);
                client = new HttpClient();

                HttpResponseMessage result = client.PostAsync(Constants.SERVER_POST_URL, content).Result;

                // Json.NET maps the reply onto a list of StudentDetails. A body that is not a JSON
                // array of that shape throws, and the call falls back to string.Empty.
                resultContent = JsonConvert.DeserializeObject<List<StudentDetails>>(result.Content.ReadAsStringAsync().Result);

                return resultContent;

            }
            catch (Exception ex)
            {
                return resultContent;
            }
            finally
            {
                content = null;
                GC.Collect();
            }
        }


        /// <summary>
        /// Fetches a student's college details by id, using the same blocking post, deserialize and
        /// string.Empty-on-error pattern as StudentAttendanceStatusCollege.
        /// </summary>
        public static object GetStudDetailsCollege(int _student_id)
        {
            object resultContent = string.Empty;

            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudDetailsCollege"));
                postData.Add(new KeyValuePair<string, string>("student_id", _student_id.ToString()));
                


                content = new FormUrlEncodedContent(postData);
                client = new HttpClient();

                HttpResponseMessage result = client.PostAsync(Constants.SERVER_POST_URL, content).Result;

                // Json.NET parses the reply as a list, so one student's details arrive as a list
                // of StudentDetails and the caller has to take the entry from that list.
                resultContent = JsonConvert.DeserializeObject<List<StudentDetails>>(result.Content.ReadAsStringAsync().Result);

                return resultContent;

            }
            catch (Exception ex)
            {
                return resultContent;
            }
            finally
            {
                content = null;
                GC.Collect();
            }
        }





    }

}
