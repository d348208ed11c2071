/*
 * Sends teacher assignment posts, notifications, principal knowledge entries and student
 * attendance to one endpoint, Constants.SERVER_POST_URL, and the server tells the operations apart
 * by the ActionType field in each request. Posts that carry a file are sent as multipart form
 * data: text fields first, then one binary part whose bytes come either from a file read through
 * PCLStorage or from the in-memory Constants._images collection. Posts without a file are sent as
 * URL-encoded form fields. Each method builds its own HttpClient and request content, so calls
 * share no state beyond Constants and the ReadFully helper. Every method catches all exceptions
 * and returns an empty string, but what a method returns on a completed request differs from one
 * method to the next.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PCLStorage;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

namespace SelleBex.NetOps
{
    partial class NetSync
    {
        /// <summary>
        /// Reads the file at filepath from local storage and uploads it with the assignment fields
        /// as ActionType saveTeacherPostAssignments. It returns "success" only when the response
        /// body is exactly that word, and returns an empty string in every other case.
        /// </summary>
        public async Task<string> SubmitTeacherPostAssignmentFromServer(int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string mobileNo, string filepath)
        {
            // These are declared before the try so that the finally block can still reach them
            // after an exception.
            IFile file = null;
            HttpClient httpclient = new HttpClient();
            MultipartFormDataContent formContent = new MultipartFormDataContent();
            StringContent stringContent = new StringContent("");
            try
            {
                // If the path cannot be resolved or opened, the exception is caught below and the
                // method returns an empty string, the same result as a rejected upload.
                file = await PCLStorage.FileSystem.Current.GetFileFromPathAsync(filepath);

                Stream inputStream = await file.OpenAsync(PCLStorage.FileAccess.Read);

                // ReadFully, another NetSync member, turns the opened stream into the byte array
                // that is later wrapped as the file part.
                var content = ReadFully(inputStream);

                // Each part gets its Content-Disposition header before it is added.
                // MultipartFormDataContent.Add only fills in that header when none is present, so
                // the field name the server sees is the one in the header, not the second argument
                // to Add.
                stringContent = new StringContent("saveTeacherPostAssignments");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                formContent.Add(stringContent, "UploadAssignmentDetails");

                stringContent = new StringContent(school_id.ToString());
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"school_id\"");
                formContent.Add(stringContent, school_id.ToString());

                stringContent = new StringContent(standard_id.ToString());
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"standard_id\"");
                formContent.Add(stringContent, standard_id.ToString());

                stringContent = new StringContent(div_Id.ToString());
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"div_Id\"");
                formContent.Add(stringContent, div_Id.ToString());

                stringContent = new StringContent(assignmentEntry ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"assignmentEntry\"");
                formContent.Add(stringContent, "assignmentEntry");

                stringContent = new StringContent(selectionName ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"selectionName\"");
                formContent.Add(stringContent, selectionName ?? "");

                // Null or empty selectRows is sent as "0", so the server always gets a value. For
                // example, "" becomes "0" and "3,7" is sent unchanged.
                if (string.IsNullOrEmpty(selectRows))
                {
                    selectRows = "0";
                }
                stringContent = new StringContent(selectRows ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"selectRows\"");
                formContent.Add(stringContent, selectRows ?? "");

                stringContent = new StringContent(mobileNo ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"mobileNo\"");
                formContent.Add(stringContent, mobileNo ?? "");

                // The file bytes go in a part named "file" of type application/octet-stream, and
                // the filename taken from the PCLStorage file name is placed inside quotes in the
                // header.
                HttpContent image = new ByteArrayContent(content);
                image.Headers.Add("Content-Type", "application/octet-stream");
                image.Headers.Add("Content-Disposition", "form-data; name=\"file\"; filename=\"" + file.Name + "\"");
                formContent.Add(image, "RXImgfile", file.Name);

                var task = await httpclient.PostAsync(Constants.SERVER_POST_URL, formContent);

                string Strresult = await task.Content.ReadAsStringAsync();

                // The comparison is exact and case-sensitive. A body of "Success" or "success"
                // with a trailing newline counts as a failure and yields an empty string.
                if (Strresult == "success")
                    return Strresult;


                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Network errors, file errors and server rejections all reduce to the same empty
                // string, so a caller cannot tell them apart from the return value.
                return "";
            }
            finally
            {
                // The finally block runs after the return value has already been fixed, so
                // clearing these references cannot change what the caller receives.
                file = null;
                stringContent = null;
                formContent = null;
                httpclient = null;
                GC.Collect();
            }

        }

        /// <summary>
        /// Builds the same multipart assignment upload as SubmitTeacherPostAssignmentFromServer,
        /// but takes the bytes from the in-memory Constants._images collection and does not read
        /// filepath from disk. It returns "success" or an empty string under the same rules.
        /// </summary>
        public async Task<string> SubmitTeacherPostAssignmentFromServerImages(int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string mobileNo, string filepath)
        {
            HttpClient httpclient = new HttpClient();
            MultipartFormDataContent formContent = new MultipartFormDataContent();
            StringContent stringContent = new StringContent("");
            try
            {
                stringContent = new StringContent("saveTeacherPostAssignments");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                formContent.Add(stringContent, "UploadAssignmentDetails");

                stringContent = new StringContent(school_id.ToString());
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"school_id\"");
                formContent.Add(stringContent, school_id.ToString());

                stringContent = new StringContent(standard_id.ToString());
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"standard_id\"");
                formContent.Add(stringContent, standard_id.ToString());

                stringContent = new StringContent(div_Id.ToString());
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"div_Id\"");
                formContent.Add(stringContent, div_Id.ToString());

                stringContent = new StringContent(assignmentEntry ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"assignmentEntry\"");
                formContent.Add(stringContent, "assignmentEntry");

                stringContent = new StringContent(selectionName ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"selectionName\"");
                formContent.Add(stringContent, "selectionName");

                if (string.IsNullOrEmpty(selectRows))
                {
                    selectRows = "0";
                }
                stringContent = new StringContent(selectRows ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"selectRows\"");
                formContent.Add(stringContent, selectRows ?? "");

                stringContent = new StringContent(mobileNo ?? "");
                stringContent.Headers.Add("Content-Disposition", "form-data; name=\"mobileNo\"");
                formContent.Add(stringContent, mobileNo ?? "");

                // The position of filepath in Constants.SelecetedImageePath is used as the index
                // into Constants._images, so the two collections must list their images in the
                // same order.
                int i = Constants.SelecetedImageePath.IndexOf(filepath);

                string strfilepath = filepath;
                // Cuts the path at its last slash and keeps that slash. For example,
                // "/storage/pics/a.jpg" has its last slash at index 13, so Substring(13, 19 - 13)
                // gives "/a.jpg". A path with no slash makes LastIndexOf return -1, Substring
                // throws, and the method returns an empty string.
                strfilepath = strfilepath.Substring(strfilepath.LastIndexOf("/"), (strfilepath.Length - strfilepath.LastIndexOf("/")));

                var content = Constants._images[i];

                // The filename sent to the server is the trimmed string with its leading slash,
                // not the full path.
                HttpContent image = new ByteArrayContent(content);
                image.Headers.Add("Content-Type", "application/octet-stream");
                image.Headers.Add("Content-Disposition", "form-data; name=\"file\"; filename=\"" + strfilepath + "\"");
                formContent.Add(image, "RXImgfile", strfilepath);

                var task = await httpclient.PostAsync(Constants.SERVER_POST_URL, formContent);

                string Strresult = await task.Content.ReadAsStringAsync();

                if (Strresult == "success")
                    return Strresult;


                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                stringContent = null;
                formContent = null;
                httpclient = null;
                GC.Collect();
            }

        }


        /// <summary>
        /// Posts the assignment as URL-encoded form fields with ActionType
        /// saveTeacherPostAssignment and sends filepath only as a text field, without any file
        /// bytes. It returns the server's raw response body, whatever its content, and returns an
        /// empty string only when an exception occurs.
        /// </summary>
        public async Task<string> SubmitTeacherPostAssignmentFromServerWithoutImages(int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string mobileNo, string filepath)
        {
            // This empty content and the client are replaced inside the try, and exist only so
            // that the finally block has a variable to clear.
            FormUrlEncodedContent contentpost = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient clientpost = new HttpClient();
            try

            {

                List<KeyValuePair<string, string>> queryStringspost = new List<KeyValuePair<string, string>>();
                // The fields are encoded in the order they are added here.
                queryStringspost.Add(new KeyValuePair<string, string>("ActionType", "saveTeacherPostAssignment"));
                queryStringspost.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("standard_id", standard_id.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("div_Id", div_Id.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                queryStringspost.Add(new KeyValuePair<string, string>("selectionName", selectionName));
                queryStringspost.Add(new KeyValuePair<string, string>("selectRows", selectRows));
                queryStringspost.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));
                queryStringspost.Add(new KeyValuePair<string, string>("filepath", filepath));

                contentpost = new FormUrlEncodedContent(queryStringspost);
                clientpost = new HttpClient();
                // The request is awaited, so the calling thread is not held while the server
                // replies.
                var response = await clientpost.PostAsync(Constants.SERVER_POST_URL, contentpost);
                string post_result = await response.Content.ReadAsStringAsync();
                var value = post_result.Split(':');
                var result = await response.Content.ReadAsStringAsync();
                // Unlike the multipart methods, this method does not check for a success word, so
                // any error text from the server reaches the caller unchanged.
                return result;


            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                contentpost = null;
                GC.Collect();
            }

        }


        /// <summary>
        /// Posts a notification as URL-encoded fields with ActionType NotificationPost. It returns
        /// an empty string on every path, both after a completed request and after an exception, so
        /// the caller learns nothing about the outcome from the return value.
        /// </summary>
        public async Task<string> SubmitTeacherNotificationFromServerWithoutImages(int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string mobileNo)
        {
            FormUrlEncodedContent contentpost = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient clientpost = new HttpClient();
            try

            {

                List<KeyValuePair<string, string>> queryStringspost = new List<KeyValuePair<string, string>>();
                queryStringspost.Add(new KeyValuePair<string, string>("ActionType", "NotificationPost"));
                queryStringspost.Add(new KeyValuePair<string, string>("school_id", school_id.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("standard_id", standard_id.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("div_Id", div_Id.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("assignmentEntry", assignmentEntry));
                queryStringspost.Add(new KeyValuePair<string, string>("selectionName", selectionName));
                queryStringspost.Add(new KeyValuePair<string, string>("selectRows", selectRows));
                queryStringspost.Add(new KeyValuePair<string, string>("mobileNo", mobileNo));

                contentpost = new FormUrlEncodedContent(queryStringspost);
                clientpost = new HttpClient();
                // The .Result calls block the calling thread until the response and its body
                // arrive, even though the method is declared async.
                var response = clientpost.PostAsync(Constants.SERVER_POST_URL, contentpost).Result;
                string post_result = response.Content.ReadAsStringAsync().Result;
                var value = post_result.Split(':');
                var result = await response.Content.ReadAsStringAsync();

                return "";



            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                contentpost = null;
                GC.Collect();
            }

        }


        /// <summary>
        /// Uploads a file from disk with ActionType saveNotificationPostImgFiles and returns
        /// Constants.SUCCESS when the body equals it, or an empty string otherwise.
        /// </summary>
        public async Task<string> UploadPostImgFile(int school_id, int standard_id, int div_Id, string assignmentEntry, string selectionName, string selectRows, string mobileNo, string filepath)
        {

            // The outer try covers the file lookup and open, and the inner try covers building and
            // sending the request. Both catch blocks return an empty string.
            try
            {
                IFile file = await PCLStorage.FileSystem.Current.GetFileFromPathAsync(filepath);

                // The file is opened for read and write, and the using block disposes the stream
                // when the method leaves it, including on the early returns inside.
                using (Stream inputStream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {


                    var content = ReadFully(inputStream);
                    StringContent stringContent = new StringContent("");
                    HttpClient httpclient = null;
                    MultipartFormDataContent formContent = null;
                    try
                    {
                        httpclient = new HttpClient();
                        formContent = new MultipartFormDataContent();

                        StringContent fileContent = new StringContent("");

                        // The field layout matches the assignment upload, and only the ActionType
                        // value differs.
                        stringContent = new StringContent("saveNotificationPostImgFiles");
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                        formContent.Add(stringContent, "saveNotificationPostImgFiles");

                        stringContent = new StringContent(school_id.ToString());
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"school_id\"");
                        formContent.Add(stringContent, school_id.ToString());

                        stringContent = new StringContent(standard_id.ToString());
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"standard_id\"");
                        formContent.Add(stringContent, standard_id.ToString());

                        stringContent = new StringContent(div_Id.ToString());
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"div_Id\"");
                        formContent.Add(stringContent, div_Id.ToString());

                        stringContent = new StringContent(assignmentEntry ?? "");
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"assignmentEntry\"");
                        formContent.Add(stringContent, "assignmentEntry");

                        stringContent = new StringContent(selectionName ?? "");
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"selectionName\"");
                        formContent.Add(stringContent, selectionName ?? "");

                        // As in the other uploads, an empty or null selectRows is sent as "0".
                        if (string.IsNullOrEmpty(selectRows))
                        {
                            selectRows = "0";
                        }
                        stringContent = new StringContent(selectRows ?? "");
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"selectRows\"");
                        formContent.Add(stringContent, selectRows ?? "");

                        stringContent = new StringContent(mobileNo ?? "");
                        stringContent.Headers.Add("Content-Disposition", "form-data; name=\"mobileNo\"");
                        formContent.Add(stringContent, mobileNo ?? "");

                        fileContent = new StringContent("1");
                        HttpContent image = new ByteArrayContent(content);
                        image.Headers.Add("Content-Type", "application/octet-stream");
                        image.Headers.Add("Content-Disposition", "form-data; name=\"file\"; filename=\"" + file.Name + "\"");
                        formContent.Add(image, "RXImgfile", file.Name);

                        // This waits on .Result, which blocks the thread until the server
                        // responds.
                        var task = httpclient.PostAsync(Constants.SERVER_POST_URL, formContent).Result;

                        string Strresult = task.Content.ReadAsStringAsync().Result;

                        // Success is judged against Constants.SUCCESS here, where
                        // SubmitTeacherPostAssignmentFromServer compares with a literal instead.
                        if (Strresult == Constants.SUCCESS)
                            return Constants.SUCCESS;


                        else
                        {
                            return "";
                        }
                    }
                    catch (Exception ex)
                    {
                        return "";
                    }
                    finally
                    {
                        // Runs on every exit from the inner try, after the return value has been
                        // chosen.
                        stringContent = null;
                        httpclient = null;
                        formContent = null;
                        GC.Collect();
                    }
                }
            }
            catch (Exception ex)
            {
                return "";
            }

        }

        /// <summary>
        /// Posts a principal knowledge entry as URL-encoded fields with ActionType
        /// principalKnowledgePost, and returns the raw response body, or an empty string when an
        /// exception occurs.
        /// </summary>
        public async Task<string> SubmitPrincipalKnowledgeCenterFromServer(string _Title, string _action, string _emailId,string _knowledgeEntry,string url)
        {
            FormUrlEncodedContent contentpost = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            HttpClient clientpost = new HttpClient();
            try
            {
                // Only the title is defaulted. An empty title is sent as "0", while the action,
                // email, entry and url values are passed through as given.
                if (string.IsNullOrEmpty(_Title))
                {
                    _Title = "0";
                }
                List<KeyValuePair<string, string>> queryStringspost = new List<KeyValuePair<string, string>>();
                queryStringspost.Add(new KeyValuePair<string, string>("ActionType", "principalKnowledgePost"));
                queryStringspost.Add(new KeyValuePair<string, string>("action", _action));
                queryStringspost.Add(new KeyValuePair<string, string>("emailId", _emailId));
                queryStringspost.Add(new KeyValuePair<string, string>("Title", _Title));
                queryStringspost.Add(new KeyValuePair<string, string>("knowledgeEntry", _knowledgeEntry));
                queryStringspost.Add(new KeyValuePair<string, string>("url", url));
                contentpost = new FormUrlEncodedContent(queryStringspost);
                clientpost = new HttpClient();
                // The request itself blocks on .Result, and only the reads of the body are
                // awaited.
                var response = clientpost.PostAsync(Constants.SERVER_POST_URL, contentpost).Result;
                string post_result = await response.Content.ReadAsStringAsync();
                var value = post_result.Split(':');
                var result = await response.Content.ReadAsStringAsync();
                return result;
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {
                contentpost = null;
                clientpost = null;
                GC.Collect();
            }
        }

       /// <summary>
       /// Posts one day's attendance for a school, standard and division with ActionType
       /// markStudentAttendance. It returns Constants.SUCCESS when the body matches it exactly, and
       /// returns an empty string otherwise or on any exception.
       /// </summary>
       public async Task<string> SaveStudentAttendance(int _school_id, int _standardId, int _divisionId, string _date, string _StudentFristHalflist, string _StudentSecondHalflist, string _mobileNo)
        {
            try
            {
                List<KeyValuePair<string, string>> queryStringspost = new List<KeyValuePair<string, string>>();
                queryStringspost.Add(new KeyValuePair<string, string>("ActionType", "markStudentAttendance"));
                queryStringspost.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("standard_id", _standardId.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("div_Id", _divisionId.ToString()));
                queryStringspost.Add(new KeyValuePair<string, string>("date", _date));
                // The first-half and second-half lists go to the server as the strings the caller
                // built, and no formatting or validation happens here.
                queryStringspost.Add(new KeyValuePair<string, string>("firstHalf", _StudentFristHalflist));
                queryStringspost.Add(new KeyValuePair<string, string>("secondHalf", _StudentSecondHalflist));
                queryStringspost.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                FormUrlEncodedContent contentpost = new FormUrlEncodedContent(queryStringspost);
                HttpClient clientpost = new HttpClient();
                // The thread is blocked until the server answers, because the code waits on
                // .Result instead of awaiting.
                var response = clientpost.PostAsync(Constants.SERVER_POST_URL, contentpost).Result;
                string post_result = response.Content.ReadAsStringAsync().Result;
                var value = post_result.Split(':');
                var result = await response.Content.ReadAsStringAsync();
                // Any body other than Constants.SUCCESS, including a descriptive error from the
                // server, is reduced to an empty string.
                if (result == Constants.SUCCESS)
                {
                    return result;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                return "";
            }
            finally
            {

            }
        }


    }
}
