/*
 * Wraps the school server's form-post API as static calls on NetSync, one per server action. Every
 * call builds a list of form fields whose first entry is ActionType, naming the server routine,
 * then posts it url-encoded, reads the whole body as text and converts it with Newtonsoft.Json.
 * The synchronous calls block on each task with .Result and return Object. That Object is a typed
 * list, an untyped JSON value, or string.Empty when anything throws, so callers must test its
 * runtime type before use. The three async calls expect the body to be a JSON string and return it
 * as text, or string.Empty on failure. Calls share no state beyond the server address in
 * Constants.
 */
using SelleBex.App_Code;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace SelleBex.NetOps
{
    partial class NetSync
    {
		/// <summary>
		/// Fetches the notifications for one student as a List&lt;ItemClass&gt;. The id is sent as
		/// its decimal text, so 42 goes out as studentId=42. On success the result is the list, and
		/// on any failure it is string.Empty, so a caller that tests for a list also learns whether
		/// the call worked.
		/// </summary>
		public static Object GetParentNotiList(int _studentId)
        {
            // string.Empty is the failure marker. It is replaced only once deserialization
            // succeeds, so the catch block below hands back this value unchanged.
            Object _list = string.Empty;
            // This empty placeholder is replaced by the real form content before any request is
            // sent.
            var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            var client = new HttpClient();
            try
            {
                var postData = new List<KeyValuePair<string, string>>();
                // ActionType selects which server routine handles the post. Every request in this
                // class carries it first, ahead of its own parameters.
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetParentNotiList"));
                postData.Add(new KeyValuePair<string, string>("studentId", _studentId.ToString()));
                formContent = new FormUrlEncodedContent(postData);
                // A fresh HttpClient is created for this single post. .Result blocks the calling
                // thread until the server answers. PostAsync does not throw for an error status,
                // so a 404 or 500 body is still read and parsed below. Such a reply reaches the
                // catch only if its body is not a JSON array of items.
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                // The full body is read into memory as one string before any parsing.
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                // The typed overload maps each array element onto ItemClass. A body that is a JSON
                // object or plain text throws here, and the caller receives string.Empty instead.
                _list = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                // Network faults surface from .Result wrapped in an AggregateException, and
                // malformed bodies raise a Json exception. Both land here and return the untouched
                // default.
                return _list;
            }
            finally
            {
                // This runs after the return value has been chosen, on success and failure alike,
                // so clearing the local and forcing a full garbage collection cannot change what
                // the caller receives. Each call pays for that collection.
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches one parent notification's details. Unlike the list call, the body is parsed
        /// without a target type, so the caller receives whatever Newtonsoft builds from it: a
        /// JObject for {...}, a JArray for [...], or string.Empty on failure.
        /// </summary>
        public static Object GetParentNotiDetails(string _notiId)
        {
            Object _list = string.Empty;
            var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            var client = new HttpClient();
            try
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetParentNotiDetails"));
                // The id is passed through as given, so an empty string is still posted as a
                // notiId field with no value.
                postData.Add(new KeyValuePair<string, string>("notiId", _notiId));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                // This is an untyped parse, so no shape is enforced and any valid JSON succeeds.
                // The caller must inspect what comes back.
                _list = JsonConvert.DeserializeObject(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }

        /// <summary>
        /// Lists notifications for a school. It posts the same ActionType as
        /// GetTeacherNotificationList but sends school_id rather than mobileNo, so the two requests
        /// differ only in the parameter field they carry.
        /// </summary>
        public static Object GetNotificationList(int _school_id)
        {
            Object _list = string.Empty;
            var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            var client = new HttpClient();
            try
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetTeacherNotificationList"));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                // The contract matches the other list calls: a List<ItemClass> on success,
                // string.Empty if the post, read or parse throws.
                _list = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches the description of one notification as a List&lt;ItemClass&gt;, even though it
        /// asks for a single item. A caller that wants one entry takes it from the list.
        /// </summary>
        public static Object GetNotificationDetails(String _notificationId)
        {
            Object _list = string.Empty;
            var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            var client = new HttpClient();
            try
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetNotificationDesc"));
                // The notification id travels under the field name eventId, not notificationId.
                // Renaming this key changes the request the server sees.
                postData.Add(new KeyValuePair<string, string>("eventId", _notificationId));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Lists notifications for a teacher identified by mobile number. It returns a
        /// List&lt;ItemClass&gt;, or string.Empty on failure.
        /// </summary>
        public static Object GetTeacherNotificationList(string _mobileNo)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetTeacherNotificationList"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                // A JSON null body deserializes to null rather than an empty list, so callers can
                // receive null as well as a list or string.Empty.
                _list = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches office notifications for a mobile number. The result follows the same
        /// list-or-empty-string contract as the other list calls.
        /// </summary>
        public static Object fetchOfficeNotificationDetails(string _mobileNo)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "fetchOfficeNotificationDetails"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches history entries keyed by an email address and an action value. Both strings are
        /// forwarded unchanged, and this code does not interpret _action.
        /// </summary>
        public static Object fetchPrinHistory(string _action, string _emailId)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "fetchPrinHistory"));
                postData.Add(new KeyValuePair<string, string>("action", _action));
                postData.Add(new KeyValuePair<string, string>("emailId", _emailId));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Lists assignments for a teacher's mobile number. It returns a List&lt;ItemClass&gt;, or
        /// string.Empty on failure.
        /// </summary>
        public static Object GetTeacherAssignmentList(string _mobileNo)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetTeacherAssignmentList"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches class and division data for a teacher at a school and returns the raw parsed
        /// JSON. The school id is a string here, unlike the int in other calls, and is posted
        /// verbatim.
        /// </summary>
        public static Object FetchClassDiv(string _mobileNo, string _school_id)
        {
            Object _fetchData = string.Empty;
            List<string> _divId = new List<string>();
            List<string> _divName = new List<string>();
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "FetchClassDiv"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                // This is an untyped parse: a JSON array comes back as a JArray that callers walk
                // themselves. Non-JSON text throws and yields string.Empty.
                _fetchData = JsonConvert.DeserializeObject(responseFromServer);

                return _fetchData;
            }
            catch (Exception ex)
            {
                return _fetchData;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Works like FetchClassDiv but is keyed only by email address, with no school field in the
        /// request.
        /// </summary>
        public static Object FetchprincipalClassDiv(string _emailId)
        {
            Object _fetchData = string.Empty;
            List<string> _divId = new List<string>();
            List<string> _divName = new List<string>();
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "FetchprincipalClassDiv"));
                postData.Add(new KeyValuePair<string, string>("emailId", _emailId));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                // Any valid JSON is accepted here, so the caller decides what shape to expect.
                _fetchData = JsonConvert.DeserializeObject(responseFromServer);

                return _fetchData;
            }
            catch (Exception ex)
            {
                return _fetchData;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches classes for a teacher and school. The request differs from FetchClassDiv and
        /// FetchDivision only in its ActionType value.
        /// </summary>
        public static Object FetchClasses(string _mobileNo, string _school_id)
        {
            Object _fetchData = string.Empty;
            List<string> _divId = new List<string>();
            List<string> _divName = new List<string>();
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "FetchClasses"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _fetchData = JsonConvert.DeserializeObject(responseFromServer);

                return _fetchData;
            }
            catch (Exception ex)
            {
                return _fetchData;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches divisions for a teacher and school. It returns the untyped parse, or
        /// string.Empty on failure.
        /// </summary>
        public static Object FetchDivision(string _mobileNo, string _school_id)
        {
            Object _fetchData = string.Empty;
            List<string> _divId = new List<string>();
            List<string> _divName = new List<string>();
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "FetchDivision"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _fetchData = JsonConvert.DeserializeObject(responseFromServer);

                return _fetchData;
            }
            catch (Exception ex)
            {
                return _fetchData;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Posts a teacher's notification to the address passed in url, not
        /// Constants.SERVER_POST_URL, so the caller chooses the endpoint. The ints are sent as
        /// decimal text: standard_id 7 becomes standard_id=7. The task yields the server's reply
        /// string, or string.Empty if sending, reading or converting fails.
        /// </summary>
        public async static Task<string> saveTeacherPostNotification(string _mobileNo
            , int _school_id
            , int _standard_id
            , int _div_id
            , string _notificationText
            , string _selectionName
            , string _selectRows
            , string url)
        {

            Object responseString = string.Empty;
            HttpResponseMessage response = null;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "Save_Teacher_post_notification"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _div_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("notificationText", _notificationText));
                postData.Add(new KeyValuePair<string, string>("selectionName ", _selectionName));
                postData.Add(new KeyValuePair<string, string>("selectRow ", _selectRows));
                var content = new FormUrlEncodedContent(postData);
                var authenticationHttpClient = new HttpClient();

                // Only the post itself is awaited. The body read below still blocks with .Result
                // until the content has been read.
                response = await authenticationHttpClient.PostAsync(url, content);
                responseString = response.Content.ReadAsStringAsync().Result;
                // The body must be a JSON string literal. A body of "Saved", quote marks included,
                // returns Saved; a JSON object or bare unquoted text throws and becomes
                // string.Empty. A body of null gives a null result.
                return JsonConvert.DeserializeObject<String>(responseString.ToString());
            }
            catch (Exception ex)
            {
                // Every failure ends here, including a network error raised by the await, so
                // callers cannot tell a failure from a server that replied with an empty JSON
                // string.
                return string.Empty; ;
            }
            finally
            {
                formContent = null;
                GC.Collect();
            }

        }
        /// <summary>
        /// Posts a title under an email address and returns the server's string reply, or
        /// string.Empty on failure.
        /// </summary>
        public async static Task<string> thoughtsOfTheDay(string _emailId, string _Title)
        {

            Object responseString = string.Empty;
            HttpResponseMessage response = null;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "ThoughtsOfTheDay"));
                postData.Add(new KeyValuePair<string, string>("emailId", _emailId));
                postData.Add(new KeyValuePair<string, string>("Title", _Title));
                var content = new FormUrlEncodedContent(postData);
                var authenticationHttpClient = new HttpClient();

                // Unlike the other two async posts, this one always targets
                // Constants.SERVER_POST_URL instead of taking the address from the caller.
                response = await authenticationHttpClient.PostAsync(Constants.SERVER_POST_URL, content);
                responseString = response.Content.ReadAsStringAsync().Result;
                // The same contract as the other async posts applies: only a JSON string body
                // converts, and anything else yields string.Empty.
                return JsonConvert.DeserializeObject<String>(responseString.ToString());
            }
            catch (Exception ex)
            {
                return string.Empty; ;
            }
            finally
            {
                formContent = null;
                GC.Collect();
            }

        }
        /// <summary>
        /// Posts a knowledge entry to the caller-supplied url. _action is forwarded unchanged
        /// alongside the email, title and entry text.
        /// </summary>
        public async static Task<string> PrincipalKnowledgePost(string _action
            , string _emailId
            , string _Title
            , string _knowledgeEntry
            , string url)
        {

            Object responseString = string.Empty;
            HttpResponseMessage response = null;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();
            try
            {
                var postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "PrincipalKnowledgePost"));
                postData.Add(new KeyValuePair<string, string>("action", _action));
                postData.Add(new KeyValuePair<string, string>("emailId", _emailId));
                postData.Add(new KeyValuePair<string, string>("Title", _Title));
                postData.Add(new KeyValuePair<string, string>("knowledgeEntry", _knowledgeEntry));

                var content = new FormUrlEncodedContent(postData);
                var authenticationHttpClient = new HttpClient();

                response = await authenticationHttpClient.PostAsync(url, content);
                responseString = response.Content.ReadAsStringAsync().Result;
                // As with the other async posts, the reply must be a JSON string. An object or
                // array body fails here and the caller gets string.Empty.
                return JsonConvert.DeserializeObject<String>(responseString.ToString());
            }
            catch (Exception ex)
            {
                return string.Empty; ;
            }
            finally
            {
                formContent = null;
                GC.Collect();
            }

        }
        /// <summary>
        /// Fetches knowledge details for a school. It returns the untyped parse, or string.Empty on
        /// failure.
        /// </summary>
        public static Object fetchKnowledgeDetails(int school_id)
        {
            Object _list = string.Empty;
            List<string> slatDate = new List<string>();

            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetKnowledgeDetails"));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }

        /// <summary>
        /// Fetches notification details selected by school, type and id, as a
        /// List&lt;ItemClass&gt;.
        /// </summary>
        public static Object fetchNotificationDetails(int school_id, string _type, string _id)
        {
            Object _fetchData = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "fetchNotificationDetails"));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                // Calling ToString on a null _type or _id throws a NullReferenceException inside
                // the try. The method then returns string.Empty without sending any request.
                postData.Add(new KeyValuePair<string, string>("type", _type.ToString()));
                postData.Add(new KeyValuePair<string, string>("id", _id.ToString()));

                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _fetchData = JsonConvert.DeserializeObject<List<ItemClass>>(responseFromServer);

                return _fetchData;
            }
            catch (Exception ex)
            {
                return _fetchData;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches the school logo data for an email address as an untyped parse.
        /// </summary>
        public static Object FetchSchoolLogo(String _emailEntry)
        {
            Object _fetchData = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "FetchSchoolLogo"));
                // A null _emailEntry throws at ToString before any request is built, so the caller
                // gets string.Empty.
                postData.Add(new KeyValuePair<string, string>("emailEntry", _emailEntry.ToString()));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _fetchData = JsonConvert.DeserializeObject(responseFromServer);

                return _fetchData;
            }
            catch (Exception ex)
            {
                return _fetchData;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }

        /// <summary>
        /// Lists students for a teacher and school as a List&lt;StudentDetails&gt;.
        /// </summary>
        public static Object GetStudentList(string _mobileNo, int _school_id)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudentList"));
                // These field names start with an underscore, unlike the other requests, and are
                // sent exactly as written.
                postData.Add(new KeyValuePair<string, string>("_mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("_school_id", _school_id.ToString()));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                // This typed parse expects an array of student objects. A body of another shape,
                // such as a JSON object or plain text, throws and returns string.Empty.
                _list = JsonConvert.DeserializeObject<List<StudentDetails>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Fetches details for the students named in _studentlist, which is posted as one string.
        /// This code does not split or check that string.
        /// </summary>
        public static Object GetSelectedStudList(string _studentlist)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetSelectedStudList"));
                postData.Add(new KeyValuePair<string, string>("_studentlist", _studentlist));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject<List<StudentDetails>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// Lists a class's students for a given date as a List&lt;StudentDetails&gt;.
        /// </summary>
        public static Object GetStudListClassWise_withDate(string _mobileNo, int _standard_id, int _division_id, string _date)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudListClassWise_withDate"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));
                // The date is posted as the caller formatted it, with no parsing or format check
                // here.
                postData.Add(new KeyValuePair<string, string>("date", _date));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject<List<StudentDetails>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
        /// <summary>
        /// College variant of GetStudListClassWise_withDate: division_id is a string here, and an
        /// extra spec_id field is sent.
        /// </summary>
        public static Object GetStudListClassWise_withDatecollege(string _mobileNo, int _standard_id, string _division_id, string _date, string _spec_id)
        {
            Object _list = string.Empty;
            FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient client = new HttpClient();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudListClassWise_withDatecollege"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                // A null _division_id throws at this ToString before the post, so the method
                // returns string.Empty without contacting the server.
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("spec_id", _spec_id));
                formContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, formContent).Result;
                String responseFromServer = response.Content.ReadAsStringAsync().Result;
                _list = JsonConvert.DeserializeObject<List<StudentDetails>>(responseFromServer);

                return _list;
            }
            catch (Exception ex)
            {
                return _list;
            }
            finally
            {
                formContent = null; ;
                GC.Collect();
            }
        }
    }
}
