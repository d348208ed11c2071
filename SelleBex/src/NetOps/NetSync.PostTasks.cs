/*
 * Sends requests to the single endpoint Constants.SERVER_POST_URL, and each method tags its
 * request with its own ActionType form field and returns the server's reply as a string. The two
 * PostTaskImageUpload overloads build multipart bodies with four text fields and one file part.
 * One takes the bytes from the shared Constants._images collection and the other reads them from
 * device storage through PCLStorage, and both pass on a reply only when it is exactly "success".
 * The other four methods send URL-encoded forms and return the reply body unchanged. Every method
 * catches all exceptions and returns a fixed string instead, and every one calls GC.Collect in its
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using PCLStorage;

namespace SelleBex.NetOps
{
    internal partial class NetSync
    {
        /// <summary>
        /// Uploads an image already held in memory. filepath is used only to look up the bytes and
        /// to build the file name that is sent.
        /// </summary>
        public static async Task<string> PostTaskImageUpload(int school_id, string mobileNo, string assignmentEntry, string filepath)
        {
            try
            {
                var client = new HttpClient();
                var content = new MultipartFormDataContent();
                {
                    var stringContent = new StringContent("savePrinciplePostNotifications");
                    // The header is added before the part goes into the form, so
                    // MultipartFormDataContent keeps it. The field name the server sees is
                    // "ActionType", not the second argument passed to Add, and the same holds for
                    // each part below.
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                    content.Add(stringContent,"UploadNotificationDetails");
                }
                    
                {
                    var stringContent = new StringContent(school_id.ToString());
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"school_id\"");
                    content.Add(stringContent, school_id.ToString());
                }
                {
                    // A null mobileNo or assignmentEntry is sent as an empty field, so the form
                    // always has all four text parts.
                    var stringContent = new StringContent(mobileNo ?? "");
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"mobileNo\"");
                    content.Add(stringContent, mobileNo ?? "");
                }
                {
                    var stringContent = new StringContent(assignmentEntry??"");
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"assignmentEntry\"");                    
                    content.Add(stringContent, assignmentEntry??"");                   
                }
                // The position of filepath in Constants.SelecetedImageePath is used as the index
                // into Constants._images, so the two collections must stay in the same order. If
                // the path is not found, any exception from the lookup ends in the catch, which
                // returns an empty string.
                var idx = Constants.SelecetedImageePath.IndexOf(filepath);
                var fileName = filepath;
                // Keeps everything from the last "/" to the end, including the slash, so
                // "/storage/pics/a.jpg" gives "/a.jpg". A path with no "/" makes LastIndexOf
                // return -1, Substring then throws, and the method returns "".
                fileName = fileName.Substring(fileName.LastIndexOf("/"),
                    fileName.Length - fileName.LastIndexOf("/"));
                HttpContent _imageData = new ByteArrayContent(Constants._images[idx]);
                _imageData.Headers.Add("Content-Type", "application/octet-stream");
                // The image part reaches the server under the field name "file", carrying the file
                // name built above.
                _imageData.Headers.Add("Content-Disposition",
                    "form-data; name=\"file\"; filename=\"" + fileName + "\"");
                content.Add(_imageData, "RXImgfile", fileName);
                var response = await client.PostAsync(Constants.SERVER_POST_URL, content);
                var res2 = await response.Content.ReadAsStringAsync();
                // The comparison is exact and case-sensitive. A reply of "Success" or "success"
                // followed by a newline becomes "", the same result as a failure.
                if ("success" == res2)
                    return res2;
                else
                    return "";

            }
            catch (Exception)
            {
                // Network errors, a failed lookup and a bad path all end here. Callers therefore
                // cannot tell a thrown error from a reply other than "success".
                return "";
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Same upload as the in-memory overload, but it reads the bytes from storage through
        /// PCLStorage and sends pickedFile.Name as the file name. The parameter order is the only thing
        /// that tells the two overloads apart.
        /// </summary>
        public static async Task<string> PostTaskImageUpload(string filepath, int school_id, string mobileNo, string assignmentEntry)
        {
            // Declared outside the try so the finally block can clear it whether or not the upload
            // succeeds.
            IFile pickedFile = null;
            try
            {
                // If the file is missing or cannot be opened, the error ends in the catch and the
                // method returns "".
                pickedFile = await FileSystem.Current.GetFileFromPathAsync(filepath);
                var file = await pickedFile.OpenAsync(PCLStorage.FileAccess.Read);
                // ReadFully turns the opened stream into the byte array that becomes the file
                // part.
                var imageData = ReadFully(file);
                var client = new HttpClient();
                var content = new MultipartFormDataContent();

                {
                    var stringContent = new StringContent("savePrinciplePostNotifications");
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                    content.Add(stringContent, "UploadNotificationDetails");
                }

                {
                    var stringContent = new StringContent(school_id.ToString());
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"school_id\"");
                    content.Add(stringContent, school_id.ToString());
                }
                {
                    var stringContent = new StringContent(mobileNo?? "");
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"mobileNo\"");
                    content.Add(stringContent, mobileNo ?? "");
                }
                {
                    var stringContent = new StringContent(assignmentEntry ?? "");
                    stringContent.Headers.Add("Content-Disposition", "form-data; name=\"assignmentEntry\"");
                    content.Add(stringContent, assignmentEntry ?? "");
                }
                // Apart from where the bytes come from and which name is sent, the form built here
                // matches the in-memory overload field for field.
                HttpContent _imageData = new ByteArrayContent(imageData);
                _imageData.Headers.Add("Content-Type", "application/octet-stream");
                _imageData.Headers.Add("Content-Disposition",
                    "form-data; name=\"file\"; filename=\"" + pickedFile.Name + "\"");
                content.Add(_imageData, "RXImgfile", pickedFile.Name);
                var response = await client.PostAsync(Constants.SERVER_POST_URL, content);
                var res2 = await response.Content.ReadAsStringAsync();
                if ("success" == res2)
                    return res2;
                else
                    return "";

            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                pickedFile = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Posts ActionType "Student_list" with the given id and Type, and returns the raw reply
        /// body without checking it.
        /// </summary>
        public static async Task<string> PostTaskStudentList(string _Id, string _Type)
        {
            var res1 = "";
            List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
            // Created before the try so that content already holds a value when the finally block
            // clears it.
            FormUrlEncodedContent content = new FormUrlEncodedContent(postData);
            HttpClient httpClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> _temp = new List<KeyValuePair<string, string>>();
                _temp.Add(new KeyValuePair<string, string>("ActionType", "Student_list"));
                _temp.Add(new KeyValuePair<string, string>("id", _Id));
                _temp.Add(new KeyValuePair<string, string>("Type", _Type));
                content = new FormUrlEncodedContent(_temp);
                // .Result waits for the send to finish before the body is read asynchronously. A
                // failed send then surfaces as an AggregateException, which the catch also absorbs
                // and turns into "".
                var response = new HttpClient().PostAsync(Constants.SERVER_POST_URL, content).Result;
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                return res1;
            }
            finally
            {
                content = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Posts a notification as URL-encoded fields under ActionType
        /// "principalNotificationPTPost" and returns whatever the server replies.
        /// </summary>
        public static async Task<string> PostPTNotification(string _Title, string selectRows, string _action, string _emailId, string _knowledgeEntry, string selectionName, string url)
        {
            try
            {
                // Only Title and selectRows have a fallback. A null or empty value for either is
                // sent as "0", while the other fields go out as given.
                if (string.IsNullOrEmpty(_Title))
                {
                    _Title = "0";
                }
                if (string.IsNullOrEmpty(selectRows))
                {
                    selectRows = "0";
                }
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("ActionType", "principalNotificationPTPost"));
                postData.Add(new KeyValuePair<string, string>("action", _action));
                postData.Add(new KeyValuePair<string, string>("emailId", _emailId));
                postData.Add(new KeyValuePair<string, string>("Title", _Title));
                postData.Add(new KeyValuePair<string, string>("knowledgeEntry", _knowledgeEntry));
                postData.Add(new KeyValuePair<string, string>("selectionName", selectionName));
                postData.Add(new KeyValuePair<string, string>("selectRows", selectRows));
                postData.Add(new KeyValuePair<string, string>("url", url));
                FormUrlEncodedContent content = new FormUrlEncodedContent(postData);
                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = httpClient.PostAsync(Constants.SERVER_POST_URL, content).Result;
                var res2 = await response.Content.ReadAsStringAsync();
                res2 = await response.Content.ReadAsStringAsync();
                return res2;
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                GC.Collect();
            }
        }
        /// <summary>
        /// Saves attendance under ActionType "saveStudentAttendanceCollege" and returns the reply
        /// body, or an empty string on failure.
        /// </summary>
        public static async Task<string> PostTaskTake(string _date, string _StudentFristHalPresent, string _StudentFristHalAbsent, int _school_id, int _standardId, string _divisionId, string _mobileNo, string _spec_id, string _sub_id, string _time)
        {
            var result = string.Empty;//global string for return
            var _imgList = new List<string>();
            var _nameimgList = new List<string>();
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient httpClient = new HttpClient();
            try
            {
                List<KeyValuePair<string, string>> _temp = new List<KeyValuePair<string, string>>();
                _temp.Add(new KeyValuePair<string, string>("ActionType", "saveStudentAttendanceCollege"));
                // Calling ToString on a null _date, _divisionId, _spec_id or _sub_id throws, so
                // any of these being null makes the method return "".
                _temp.Add(new KeyValuePair<string, string>("date", _date.ToString()));
                // These two form keys keep the leading underscore of the parameter names, while
                // _spec_id and _sub_id go out as "specId" and "subId".
                _temp.Add(new KeyValuePair<string, string>("_StudentFristHalPresent", _StudentFristHalPresent));
                _temp.Add(new KeyValuePair<string, string>("_StudentFristHalAbsent", _StudentFristHalAbsent));
                _temp.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                _temp.Add(new KeyValuePair<string, string>("standardId", _standardId.ToString()));
                _temp.Add(new KeyValuePair<string, string>("divisionId", _divisionId.ToString()));
                _temp.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                _temp.Add(new KeyValuePair<string, string>("specId", _spec_id.ToString()));
                _temp.Add(new KeyValuePair<string, string>("subId", _sub_id.ToString()));
                _temp.Add(new KeyValuePair<string, string>("time", _time));

                content = new FormUrlEncodedContent(_temp);
                HttpClient          httpClient1 = new HttpClient();
                // .Result waits for the send synchronously. Any failure, wrapped in an
                // AggregateException, is handled by the catch below.
                HttpResponseMessage response    = httpClient1.PostAsync(Constants.SERVER_POST_URL, content).Result;
                var res1 = await response.Content.ReadAsStringAsync();
                res1 = await response.Content.ReadAsStringAsync();
                return (res1);
            }
            catch (Exception)
            {
                return result;
            }
            finally
            {
                content = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Asks the server whether the given school_id is a college and returns the reply body as
        /// sent.
        /// </summary>
        public static async Task<string> PostTaskCheckIsCollege(string _schoolID)
        {
            var res1 = "";
            FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient httpClient = new HttpClient();
            try {
                List<KeyValuePair<string, string>> _temp = new List<KeyValuePair<string, string>>();
                _temp.Add(new KeyValuePair<string, string>("ActionType", "checkisCollege"));
                _temp.Add(new KeyValuePair<string, string>("school_id", _schoolID));
                content = new FormUrlEncodedContent(_temp);
                HttpClient httpClient1 = new HttpClient();
                HttpResponseMessage response = httpClient1.PostAsync(Constants.SERVER_POST_URL, content).Result;
                var res21 = await response.Content.ReadAsStringAsync();
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception) {
                // Unlike the other methods, a failure here returns "failed" instead of an empty
                // string, so callers must check for that value.
                return "failed";
            }
            finally {
                content = null;
                GC.Collect();
            }
        }
    }
}
