/*
 * Client calls to one school server for student lists, attendance, holidays, assignment uploads,
 * notifications and profile lookups. Most methods build a list of form fields and post it
 * form-url-encoded to Constants.SERVER_POST_URL with a new HttpClient. The ActionType value in
 * that list picks the server operation, and the call blocks until the response body is in hand.
 * Read methods parse that body in one of three ways: into a List<StudentDetails>, into an untyped
 * Newtonsoft result, or into a plain string. Upload and notification methods instead send
 * multipart data to the Services.aspx page under the same base URL and report only the HTTP
 * status. No state is shared between calls and no call order is needed, but every method swallows
 * its own exceptions and returns a fallback value, so callers must check what they got back.
 */
using SelleBex.App_Code;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelleBex.NetOps
{
    partial class NetSync
    {
        /// <summary>
        /// Fetches the students of one standard and division for the given mobile number. Returns
        /// the parsed List&lt;StudentDetails&gt;, or string.Empty when the request, read or parse
        /// fails, so the caller has to test the runtime type before casting.
        /// </summary>
        public static object GetStudListClassWise(string _mobileNo, int _standard_id, int _division_id)
        {
            // Starts as string.Empty so the catch branch has a fallback even when the failure
            // happens before any response arrives.
            object jsonContent = string.Empty;
            // Placeholder that the real form content replaces below; the finally block only clears
            // this reference.
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            // A new client is created for each call; nothing is pooled or shared between the
            // methods here.
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                // The ActionType field selects the server operation. The read methods all post to
                // the same URL, so among them this value is the only thing that tells one request
                // from another.
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudListClassWise"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));

                // Values are percent-encoded as application/x-www-form-urlencoded, so characters
                // such as & or = in the inputs cannot split or merge fields.
                postContent = new FormUrlEncodedContent(postData);
                // Blocks the calling thread twice, once on the POST and once on reading the body.
                // A non-success HTTP status does not throw here: the body is still parsed, so an
                // HTML error page fails deserialization and ends in the catch. A JSON null body
                // yields null rather than an empty list.
                jsonContent = JsonConvert.DeserializeObject<List<StudentDetails>>(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                // Any failure returns string.Empty, not an empty list. This includes network
                // errors, which .Result wraps in an AggregateException.
                return jsonContent;

            }
            finally
            {
                // Runs after either return. Clearing the local and forcing a full collection do
                // not change the value already chosen for return.
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Same request shape and parsing as GetStudListClassWise, but identifies the caller by
        /// email id instead of mobile number and uses its own ActionType.
        /// </summary>
        public static object GetPrStudListClassWise(string _emailId, int _standard_id, int _division_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetPrStudListClassWise"));
                postData.Add(new KeyValuePair<string, string>("emailId", _emailId));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject<List<StudentDetails>>(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Looks up one student by id. The result is still parsed as a list, so a match comes back
        /// as a List&lt;StudentDetails&gt; holding whatever entries the server sent, or
        /// string.Empty on failure.
        /// </summary>
        public static object GetStudDetails(int _student_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudDetails"));
                postData.Add(new KeyValuePair<string, string>("student_id", _student_id.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject<List<StudentDetails>>(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Student list for a date, standard and division. The date string is sent verbatim, so its
        /// format must match what the server expects; nothing here checks or reformats it.
        /// </summary>
        public static object GetStudList(string _date, int _standard_id, int _division_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudList"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject<List<StudentDetails>>(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Same parameters, parsing and fallback as GetStudList; only the ActionType differs, so
        /// any difference in the returned list comes from the server.
        /// </summary>
        public static object GetStudListStdDiv(string _date, int _standard_id, int _division_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "GetStudListStdDiv"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject<List<StudentDetails>>(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Attendance status of one student on one date, parsed into the same StudentDetails list
        /// type. The id is posted in the field named studentId.
        /// </summary>
        public static object StudentAttendanceStatus(string _date, int _studentId)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "StudentAttendanceStatus"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("studentId", _studentId.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject<List<StudentDetails>>(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Attendance status for a whole standard and division on one date. It parses and fails the
        /// same way as the student list calls.
        /// </summary>
        public static object AttendanceStatus(string _date, int _standard_id, int _division_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "AttendanceStatus"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject<List<StudentDetails>>(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Reads the whole file into memory through the platform IMedia service before sending,
        /// then posts it as multipart. The response body is never read: this returns "success" when
        /// the server answers with a success status, and string.Empty on any other status or error.
        /// </summary>
        public static async Task<string> UploadAssignmentDetails(string mobileNo, int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string filepath)
        {
            // Stays string.Empty unless the server answers with a success status.
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            // Resolves the platform IMedia implementation and opens the picked file through it.
            // This and the read below run before the try, so a missing service or an unreadable
            // file faults the returned task instead of yielding string.Empty.
            var stream = DependencyService.Get<IMedia>().GetPictureFileStream(filepath);
            // Copies the whole file into memory before sending, so the size of a file that can be
            // uploaded is bounded by free memory on the device.
            var imageBase64 = ReadFully(stream);
            // Wraps the in-memory copy, so the request body is produced from these bytes and not
            // from the platform stream.
            HttpContent fileStreamContent = new StreamContent(new System.IO.MemoryStream(imageBase64));
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "PostAssignment"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standard_id", standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("div_Id", div_Id.ToString()));
                postData.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                postData.Add(new KeyValuePair<string, string>("selectionName", selectionName));
                postData.Add(new KeyValuePair<string, string>("selectRows", selectRows));

                using (var content = new MultipartFormDataContent())
                {
                    {
                        // The file part is named "file", and Path.GetFileName strips the
                        // directory, so only the bare file name reaches the server as the
                        // filename.
                        content.Add(fileStreamContent, "file", Path.GetFileName(filepath));
                        content.Add(new StringContent(mobileNo), "mobileNo");
                        content.Add(new StringContent(school_id.ToString()), "school_id");
                        content.Add(new StringContent(standard_id.ToString()), "standard_id");
                        content.Add(new StringContent(div_Id.ToString()), "div_Id");
                        content.Add(new StringContent(assignmentEntry), "assignmentEntry");
                        content.Add(new StringContent(selectionName), "selectionName");
                        content.Add(new StringContent(selectRows), "selectRows");
                        // MultipartFormDataContent sets its own multipart/form-data header and
                        // boundary, so the part named content-type added here is only a form
                        // field. It and apiKey repeat the selectionName and selectRows values
                        // already added above, so the body carries each of those values twice.
                        var values = new[]
                        {
                            new KeyValuePair<string, string>("apiKey", selectionName),
                            new KeyValuePair<string, string>("content-type", selectRows)
                        };

                        foreach (var keyValuePair in values)
                        {
                            content.Add(new StringContent(keyValuePair.Value), keyValuePair.Key);
                        }

                        // The response is disposed unread; only its status decides the returned
                        // value.
                        using (
                            var response =
                                await webClient.PostAsync(Constants.SERVER_POST_URL + "Services.aspx", content))
                        {
                            if (response.IsSuccessStatusCode)
                                jsonContent = "success";
                        }
                    }
                }
                // Reached only after the using blocks have closed, which disposed the response,
                // the multipart content and the file part inside it.
                webClient.Dispose();
                GC.Collect();
                return jsonContent;

            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try returns string.Empty, the same result as a
                // non-success status. This includes a network failure or timeout during the await.
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// iOS variant that reads the file straight from the file system with File.OpenRead instead
        /// of the IMedia service. Otherwise it builds the same multipart request as
        /// UploadAssignmentDetails and returns "success" or string.Empty from the status alone.
        /// </summary>
        public static async Task<string> UploadAssignmentDetailsiOS(string mobileNo, int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string filepath)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            // Opened outside the try, so a bad path or denied access faults the returned task
            // rather than returning string.Empty.
            var stream1 = System.IO.File.OpenRead(filepath);
            HttpContent fileStreamContent ;
            byte[] imageBase64 = ReadFully(stream1);
            // Disposing right after the copy releases the file handle before the network call; the
            // request is built only from the byte array.
            stream1.Dispose();
            fileStreamContent = new StreamContent(new System.IO.MemoryStream(imageBase64));

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "PostAssignment"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standard_id", standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("div_Id", div_Id.ToString()));
                postData.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                postData.Add(new KeyValuePair<string, string>("selectionName", selectionName));
                postData.Add(new KeyValuePair<string, string>("selectRows", selectRows));

                // Disposing this content at the end of the block also disposes every part added to
                // it, including the file part.
                using (var content = new MultipartFormDataContent())
                {
                    {
                        content.Add(fileStreamContent, "file", Path.GetFileName(filepath));
                        content.Add(new StringContent(mobileNo), "mobileNo");
                        content.Add(new StringContent(school_id.ToString()), "school_id");
                        content.Add(new StringContent(standard_id.ToString()), "standard_id");
                        content.Add(new StringContent(div_Id.ToString()), "div_Id");
                        content.Add(new StringContent(assignmentEntry), "assignmentEntry");
                        content.Add(new StringContent(selectionName), "selectionName");
                        content.Add(new StringContent(selectRows), "selectRows");
                        var values = new[]
                        {
                            new KeyValuePair<string, string>("apiKey", selectionName),
                            new KeyValuePair<string, string>("content-type", selectRows)
                        };

                        foreach (var keyValuePair in values)
                        {
                            content.Add(new StringContent(keyValuePair.Value), keyValuePair.Key);
                        }

                        // Posts to the Services.aspx page rather than the bare base URL that the
                        // read methods use.
                        using (
                            var response =
                                await webClient.PostAsync(Constants.SERVER_POST_URL + "Services.aspx", content))
                        {
                            if (response.IsSuccessStatusCode)
                                jsonContent = "success";
                        }
                    }
                }
                webClient.Dispose();
                GC.Collect();
                return jsonContent;

            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                 postContent = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Streams the file straight from disk instead of copying it into a byte array first, so a
        /// large file is never held whole in memory. As in the other upload methods, only the
        /// response status decides between "success" and string.Empty.
        /// </summary>
        public static async Task<string> UploadAssignmentDetail(string mobileNo, int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string filepath)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            // Opening happens before the try, so a bad path faults the task. The file stream then
            // stays open until the multipart content that owns this part is disposed.
            HttpContent fileStreamContent = new StreamContent(System.IO.File.OpenRead(filepath));
            try
            {

                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "PostAssignment"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standard_id", standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("div_Id", div_Id.ToString()));
                postData.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                postData.Add(new KeyValuePair<string, string>("selectionName", selectionName));
                postData.Add(new KeyValuePair<string, string>("selectRows", selectRows));

                using (var content = new MultipartFormDataContent())
                {
                    {
                        // This part reads from the open file while the request is sent, so the
                        // file must stay in place and unchanged until the await below completes.
                        content.Add(fileStreamContent, "file", Path.GetFileName(filepath));
                        content.Add(new StringContent(mobileNo), "mobileNo");
                        content.Add(new StringContent(school_id.ToString()), "school_id");
                        content.Add(new StringContent(standard_id.ToString()), "standard_id");
                        content.Add(new StringContent(div_Id.ToString()), "div_Id");
                        content.Add(new StringContent(assignmentEntry), "assignmentEntry");
                        content.Add(new StringContent(selectionName), "selectionName");
                        content.Add(new StringContent(selectRows), "selectRows");
                        var values = new[]
                        {
                            new KeyValuePair<string, string>("apiKey", selectionName),
                            new KeyValuePair<string, string>("content-type", selectRows)
                        };

                        foreach (var keyValuePair in values)
                        {
                            content.Add(new StringContent(keyValuePair.Value), keyValuePair.Key);
                        }

                        using (
                            var response =
                                await webClient.PostAsync(Constants.SERVER_POST_URL + "Services.aspx", content))
                        {
                            if (response.IsSuccessStatusCode)
                                jsonContent = "success";
                        }
                    }
                }
                webClient.Dispose();
                GC.Collect();
                return jsonContent;

            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Sends the same fields as the assignment upload but with no file part. The response body
        /// is not read; as there, the status alone makes the result "success" or string.Empty.
        /// </summary>
        public static async Task<string> NotificationPost(string mobileNo, int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows)
        {
            // Becomes "success" only on a success status; every other outcome leaves string.Empty.
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "PostAssignment"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standard_id", standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("div_Id", div_Id.ToString()));
                postData.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                postData.Add(new KeyValuePair<string, string>("selectionName", selectionName));
                postData.Add(new KeyValuePair<string, string>("selectRows", selectRows));

                // No file part is added, but the request is still multipart/form-data, unlike the
                // form-url-encoded read methods.
                using (var content = new MultipartFormDataContent())
                {
                    {
                        content.Add(new StringContent(mobileNo), "mobileNo");
                        content.Add(new StringContent(school_id.ToString()), "school_id");
                        content.Add(new StringContent(standard_id.ToString()), "standard_id");
                        content.Add(new StringContent(div_Id.ToString()), "div_Id");
                        content.Add(new StringContent(assignmentEntry), "assignmentEntry");
                        content.Add(new StringContent(selectionName), "selectionName");
                        content.Add(new StringContent(selectRows), "selectRows");
                        var values = new[]
                        {
                            new KeyValuePair<string, string>("apiKey", selectionName),
                            new KeyValuePair<string, string>("content-type", selectRows)
                        };

                        foreach (var keyValuePair in values)
                        {
                            content.Add(new StringContent(keyValuePair.Value), keyValuePair.Key);
                        }

                        // Same Services.aspx page as the assignment uploads.
                        using (
                            var response =
                                await webClient.PostAsync(Constants.SERVER_POST_URL + "Services.aspx", content))
                        {
                            if (response.IsSuccessStatusCode)
                                jsonContent = "success";
                        }
                    }
                }
                webClient.Dispose();
                GC.Collect();
                return jsonContent;

            }
            catch (Exception ex)
            {
                // Exceptions during the send return string.Empty, which callers cannot tell apart
                // from a non-success status.
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Copies from the stream's current position to its end into a new array. For example, a
        /// 100-byte stream positioned at byte 10 gives a 90-byte array. The caller keeps ownership
        /// of the input stream, which is not disposed here.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
       
       
        /// <summary>
        /// Fetches attendance records for one student. The body is parsed without a model type, and
        /// failure returns the boolean false rather than string.Empty.
        /// </summary>
        public static object StudentAttendanceFetch(int _studentId)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "StudentAttendanceFetch"));
                // The id is posted under the field name _studentId, with the leading underscore.
                postData.Add(new KeyValuePair<string, string>("_studentId", _studentId.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                // Untyped DeserializeObject gives a Newtonsoft JObject or JArray for JSON objects
                // and arrays, so callers navigate the JSON rather than cast it to a model class.
                jsonContent = JsonConvert.DeserializeObject(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                // Callers of these untyped fetches therefore test for a bool to detect failure,
                // not for an empty string.
                return false;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Fetches template months for one standard in one school. It uses the same untyped parse
        /// and false fallback as StudentAttendanceFetch.
        /// </summary>
        public static object templeteMonthFetch(int standard_id, int school_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "templeteMonthFetch"));
                postData.Add(new KeyValuePair<string, string>("standard_id", standard_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return false;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Student form of the template month fetch: it returns the untyped parse result, or false
        /// on any failure.
        /// </summary>
        public static object StudenttempleteMonthFetch(int _studentId, int school_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "StudenttempleteMonthFetch"));
                postData.Add(new KeyValuePair<string, string>("standard_id", _studentId.ToString()));
                postData.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return false;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Holiday list for one student, parsed untyped; returns false on failure.
        /// </summary>
        public static object StudentHolidayFetch(int _studentId)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "StudentHolidayFetch"));
                postData.Add(new KeyValuePair<string, string>("_studentId", _studentId.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return false;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Holiday list looked up by a mobile number, parsed untyped; returns false on failure.
        /// </summary>
        public static object HolidayFetch(string _mobileNo)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "HolidayFetch"));
                // Calling ToString on a null mobile number throws a NullReferenceException here,
                // and the catch then returns false.
                postData.Add(new KeyValuePair<string, string>("_studentId", _mobileNo.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return false;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Holiday list looked up by an email id, with the same untyped parse and false fallback as
        /// HolidayFetch.
        /// </summary>
        public static object HolidayPrincipalFetch(string _emailId)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "HolidayPrincipalFetch"));
                // A null email id throws on ToString, and the catch turns that into false.
                postData.Add(new KeyValuePair<string, string>("emailId", _emailId.ToString()));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return false;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Sends one list per half-day under the same ActionType saveStudentAttendance that the
        /// method below uses, but with different field names. The method contains no await, so the
        /// whole request, including the blocking network wait, runs on the caller's thread before
        /// the task is returned.
        /// </summary>
        public static async Task<string> saveStudentAttendance_Old(string _date, string _StudentFristHalflist,
            string _StudentSecondHalflist, int _school_id, int _standardId, int _divisionId, string _mobileNo)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "saveStudentAttendance"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("StudentFristHalflist", _StudentFristHalflist));
                postData.Add(new KeyValuePair<string, string>("StudentSecondHalflist", _StudentSecondHalflist));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standardId", _standardId.ToString()));
                postData.Add(new KeyValuePair<string, string>("divisionId", _divisionId.ToString()));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));

                postContent = new FormUrlEncodedContent(postData);
                // A non-success HTTP status does not throw here; its body still goes on to the
                // parse below.
                HttpResponseMessage httpResponseMessage = webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result;
                string content = httpResponseMessage.Content.ReadAsStringAsync().Result;
                // The body must be a JSON string literal: a quoted "ok" becomes ok, the literal
                // null becomes null, and an object or an unquoted word throws and returns
                // string.Empty.
                jsonContent = JsonConvert.DeserializeObject<string>(content);
                return jsonContent;


            }
            catch (Exception ex)
            {
                // Any failure returns string.Empty, including a network error or a body that is
                // not a JSON string.
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }

        /// <summary>
        /// Saves attendance for one date, standard and division, with separate present and absent
        /// lists for each half of the day. The four list strings are passed through as given, so
        /// their layout is whatever the server parses. There is no await, so the method runs
        /// synchronously and returns an already completed task.
        /// </summary>
        public static async Task<string> saveStudentAttendance(string _date, string _StudentFristHalPresent,
         string _StudentFristHalAbsent, string _StudentSecondHalfPresent, string _StudentSecondHalfAbsent, int _school_id, 
            int _standardId, int _divisionId, string _mobileNo)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "saveStudentAttendance"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("StudentFristHalPresent", _StudentFristHalPresent));
                postData.Add(new KeyValuePair<string, string>("StudentFristHalAbsent", _StudentFristHalAbsent));
                postData.Add(new KeyValuePair<string, string>("StudentSecondHalfPresent", _StudentSecondHalfPresent));
                postData.Add(new KeyValuePair<string, string>("StudentSecondHalAbsent", _StudentSecondHalfAbsent));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standardId", _standardId.ToString()));
                postData.Add(new KeyValuePair<string, string>("divisionId", _divisionId.ToString()));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));

                postContent = new FormUrlEncodedContent(postData);
                // Blocks on the POST and then on the body read; the network work happens here, not
                // when a caller awaits the task.
                HttpResponseMessage httpResponseMessage = webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result;
                string content = httpResponseMessage.Content.ReadAsStringAsync().Result;
                jsonContent = JsonConvert.DeserializeObject<string>(content);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }

        /// <summary>
        /// Sends the same parameters as saveStudentAttendance under ActionType
        /// UpdateStudentAttendance. It parses the result as a JSON string, falls back the same way,
        /// and also runs synchronously despite being async.
        /// </summary>
        public static async Task<string> updateAttendance(string _date, string _StudentFristHalPresent,
         string _StudentFristHalAbsent, string _StudentSecondHalfPresent, string _StudentSecondHalfAbsent, int _school_id,
            int _standardId, int _divisionId, string _mobileNo)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "UpdateStudentAttendance"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("StudentFristHalPresent", _StudentFristHalPresent));
                postData.Add(new KeyValuePair<string, string>("StudentFristHalAbsent", _StudentFristHalAbsent));
                postData.Add(new KeyValuePair<string, string>("StudentSecondHalfPresent", _StudentSecondHalfPresent));
                postData.Add(new KeyValuePair<string, string>("StudentSecondHalfAbsent", _StudentSecondHalfAbsent));
                postData.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                postData.Add(new KeyValuePair<string, string>("standardId", _standardId.ToString()));
                postData.Add(new KeyValuePair<string, string>("divisionId", _divisionId.ToString()));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));

                postContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage httpResponseMessage = webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result;
                string content = httpResponseMessage.Content.ReadAsStringAsync().Result;
                jsonContent = JsonConvert.DeserializeObject<string>(content);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Fetches the attendance of one standard and division on a date. The ids arrive as strings
        /// and are sent verbatim, unlike the int-typed methods above, so an empty or non-numeric id
        /// reaches the server unchanged. Returns the untyped parse result, or false on failure.
        /// </summary>
        public static object EditStudentAttendance(string _date, string _standard_id, string _division_id)
        {
            object jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "EditStudentAttendance"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("standard_id", _standard_id));
                postData.Add(new KeyValuePair<string, string>("division_id", _division_id));

                postContent = new FormUrlEncodedContent(postData);
                jsonContent = JsonConvert.DeserializeObject(webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result.Content.ReadAsStringAsync().Result);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return false;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Shares the ActionType UpdateStudentAttendance with updateAttendance. It sends only the
        /// date and the two half-day lists, with no school, standard, division or mobile number
        /// fields.
        /// </summary>
        public static async Task<string> UpdateStudentAttendance(string _date, string _StudentFristHalflist, string _StudentSecondHalflist)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "UpdateStudentAttendance"));
                postData.Add(new KeyValuePair<string, string>("date", _date));
                postData.Add(new KeyValuePair<string, string>("StudentFristHalflist", _StudentFristHalflist));
                postData.Add(new KeyValuePair<string, string>("StudentSecondHalflist", _StudentSecondHalflist));
                postContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage httpResponseMessage = webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result;
                string content = httpResponseMessage.Content.ReadAsStringAsync().Result;
                // Parsed as a JSON string literal, as in the attendance saves; a non-string body
                // throws and returns string.Empty.
                jsonContent = JsonConvert.DeserializeObject<string>(content);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return jsonContent;

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Sends a push id together with a mobile number and account type. Unlike the other
        /// string-returning methods it is synchronous and returns the raw response body with no
        /// JSON parsing, or "" on failure.
        /// </summary>
        public static string UpdateGcmid(string _gcm_id, string _mobileNo, string _accountType)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "UpdateGcmid"));
                postData.Add(new KeyValuePair<string, string>("gcm_id", _gcm_id));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("accountType", _accountType));
                postContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage httpResponseMessage = webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result;
                string content = httpResponseMessage.Content.ReadAsStringAsync().Result;
                // The body is returned whatever the HTTP status; only an exception leads to the
                // empty-string result.
                return content;


            }
            catch (Exception ex)
            {
                return "";

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }
        /// <summary>
        /// Fetches a profile email for a mobile number and type. The body is parsed as a JSON
        /// string, and any failure returns an empty string. There is no await, so it completes
        /// synchronously.
        /// </summary>
        public static async Task<string> ProfileEmail(string _mobileNo, string _Type)
        {
            string jsonContent = string.Empty;
            var postContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient webClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "ProfileEmail"));
                postData.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                postData.Add(new KeyValuePair<string, string>("type", _Type));
                postContent = new FormUrlEncodedContent(postData);
                HttpResponseMessage httpResponseMessage = webClient.PostAsync(Constants.SERVER_POST_URL, postContent).Result;
                string content = httpResponseMessage.Content.ReadAsStringAsync().Result;
                // A body holding a quoted JSON string yields its text without quotes, the literal
                // null yields null, and anything else throws into the catch.
                jsonContent = JsonConvert.DeserializeObject<string>(content);
                return jsonContent;


            }
            catch (Exception ex)
            {
                return "";

            }
            finally
            {
                postContent = null;
                GC.Collect();

            }

        }

    }
}
