/*
 * Sends form posts to the server endpoint in Constants.SERVER_POST_URL for login, password-reset
 * mail, teacher notifications, knowledge-share actions and thoughts of the day, and writes hint,
 * language and attendance flags to the local Skooldb store. Each network method builds a body
 * whose ActionType field names the server action, posts it, reads the reply as text and maps it to
 * a string or bool; any exception becomes "try", false or "". CheckLoginAsync is the only method
 * that joins the two sides: on a "success" reply it saves the login into the local registration
 * table. Methods keep no shared state; each one creates its own HttpClient or Skooldb.
 */
using System;
using SelleBex.SkoolSQLite;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Plugin.Settings;
using System.Threading.Tasks;
using System.Collections.Generic;
namespace SelleBex .NetOps
{
    partial class NetSync
    {
        /// <summary>
        /// Returns the part of the reply before the first '-'. For example, "success-42" gives
        /// "success", and [email, password, "42", accountType] is saved through insertRegistration.
        /// Any other first part is returned as it is and nothing is saved. A bare "success" with no
        /// '-' makes result[1] throw, so the catch returns "try" and nothing is saved.
        /// </summary>
        public async Task<string> CheckLoginAsync(string emailEntry, string passEntry,string accountType)
        { 
            HttpClient httpClient = new HttpClient();
            var formContent = new MultipartFormDataContent();
            StringContent content = new StringContent("");
            string returnResult=String.Empty;
            
            try
            { 
                // Each part gets a hand-written Content-Disposition carrying the field name the
                // server reads, such as ActionType, emailEntry, passEntry or accountType.
                content = new StringContent("checkLogin");
                content.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                formContent.Add(content, "checkLogin");

                content = new StringContent(emailEntry);
                content.Headers.Add("Content-Disposition", "form-data; name=\"emailEntry\"");
                formContent.Add(content, emailEntry);


                content = new StringContent(passEntry);
                content.Headers.Add("Content-Disposition", "form-data; name=\"passEntry\"");
                formContent.Add(content, passEntry);

                content = new StringContent(accountType);
                content.Headers.Add("Content-Disposition", "form-data; name=\"accountType\"");
                formContent.Add(content, accountType);
                HttpResponseMessage responseMessage = await httpClient.PostAsync(Constants.SERVER_POST_URL, formContent);
                await responseMessage.Content.ReadAsStringAsync();
                // The reply is expected as a status, a '-', then a value; that value is the one
                // stored as the third registration field.
                string[] result = (await  responseMessage.Content.ReadAsStringAsync()).Split(new char[] { '-' });
                

                var status = string.Empty;
                status = result[0];
                // The match is exact and case-sensitive, so "Success" or "success " counts as a
                // non-success status.
                if (status == "success")
                {
                    returnResult =status;
                    Skooldb skooldb = new Skooldb();
                    List<string> parameter = new List<string>();
                    parameter.Add(emailEntry.ToString());
                    parameter.Add(passEntry.ToString());
                    parameter.Add(result[1]);
                    parameter.Add(accountType);
                    // The list order must match what insertRegistration expects: email, password,
                    // the server value, then account type.
                    skooldb.insertRegistration(parameter);
                   
                }
                else
                {
                    returnResult = status;
                }
            }
            catch (Exception)
            {
                // "try" stands for any exception, whether from the network or from reading the
                // reply, so callers can tell it apart from a status sent by the server.
                returnResult= "try";
               
            }
            finally
            {
                // Runs on every path, including after an exception, before the stored returnResult
                // is returned.
                content = null;
                formContent = null;
               
                httpClient = null;
                GC.Collect();
            }
            return returnResult;
        }
        /// <summary>
        /// Stores [isFristTime as "True"/"False", account type, form name] through
        /// insertHintStatus. The body has no await, so the insert has finished before the caller
        /// gets the task back.
        /// </summary>
        public async Task SaveHintStatus(bool isFristTime, string _accountType, string formName)
        {
            Skooldb skooldb = new Skooldb();
            List<string> parameter = new List<string>();
            parameter.Add(isFristTime.ToString());
            parameter.Add(_accountType.ToString());
            parameter.Add(formName.ToString());
            skooldb.insertHintStatus(parameter);
        }
        /// <summary>
        /// Saves the flag as "True" or "False" through insertLanguageStatus. Because the method is
        /// async void, callers cannot await it or catch its exceptions.
        /// </summary>
        public async void SaveLanguageStatus(bool islanguageFristTime)
        {
            Skooldb skooldb = new Skooldb();
            List<string> parameter = new List<string>();
            parameter.Add(islanguageFristTime.ToString());
            skooldb.insertLanguageStatus(parameter);
        }
        /// <summary>
        /// Saves [student id, "True"/"False" for the first half] through insertAttendance, in that
        /// order. As async void it cannot be awaited.
        /// </summary>
        public async void  SaveAttendance(int studenId, bool fristHalfe)
        {
            Skooldb skooldb = new Skooldb();
            List<string> parameter = new List<string>();
            parameter.Add(studenId.ToString());
            parameter.Add(fristHalfe.ToString());
            skooldb.insertAttendance(parameter);
        }
        /// <summary>
        /// Asks the server to send a password-reset mail for a mobile number and account type. It
        /// returns true only when the whole reply body is exactly "success". A "failed" reply, any
        /// other text, or an exception all return false.
        /// </summary>
        public async Task<bool> ForgotPasswordMailSentAsync(string _mobileNo, string _accountType)
        {
            HttpClient httpClient = new HttpClient();
            var formContent = new MultipartFormDataContent();
            StringContent content = new StringContent("");
           


            try
            {
                // The ActionType value forgotPasswordMailSent is what separates this request from
                // the email-only overload below.
                content = new StringContent("forgotPasswordMailSent");
                content.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                formContent.Add(content, "forgotPasswordMailSent");

                content = new StringContent(_mobileNo);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_mobileNo\"");
                formContent.Add(content, _mobileNo);

                content = new StringContent(_accountType);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_accountType\"");
                formContent.Add(content, _accountType);
                
                HttpResponseMessage responseMessage = await httpClient.PostAsync(Constants.SERVER_POST_URL, formContent);
                string[] result = (await responseMessage.Content.ReadAsStringAsync()).Split(new char[] { ':' });

                var status = string.Empty;
                // The whole body is compared, not a piece of the split above, so extra text around
                // "success" gives false.
                status = await responseMessage.Content.ReadAsStringAsync();
                if (status == "success")
                {
                    return true;
                  

                }
                else if (status == "failed")
                {
                    return false;
                }
                return false;
               
            }catch(Exception exe)
            {
                return false;
            }
            finally
            {
                content = null;
                formContent = null;
               
                httpClient = null;
                GC.Collect();
            }
        }
        /// <summary>
        /// Email-only overload that posts ActionType PasswordMailSent with an _Email field. It maps
        /// the reply to a bool the same way as the mobile-number overload.
        /// </summary>
        public async Task<bool> ForgotPasswordMailSentAsync(string _Email)
        {
            HttpClient httpClient = new HttpClient();
            var formContent = new MultipartFormDataContent();
            StringContent content = new StringContent("");



            try
            {
                content = new StringContent("PasswordMailSent");
                content.Headers.Add("Content-Disposition", "form-data; name=\"ActionType\"");
                formContent.Add(content, "PasswordMailSent");

                content = new StringContent(_Email);
                content.Headers.Add("Content-Disposition", "form-data; name=\"_Email\"");
                formContent.Add(content, _Email);

                HttpResponseMessage responseMessage = await httpClient.PostAsync(Constants.SERVER_POST_URL, formContent);
                string[] result = (await responseMessage.Content.ReadAsStringAsync()).Split(new char[] { ':' });

                var status = string.Empty;
                status = await responseMessage.Content.ReadAsStringAsync();
                if (status == "success")
                {
                    return true;


                }
                else if (status == "failed")
                {
                    return false;
                }
                return false;

            }
            catch (Exception exe)
            {
                return false;
            }
            finally
            {
                content = null;
                formContent = null;
                httpClient = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Posts a teacher notification as a URL-encoded form. It returns the raw reply body
        /// whatever it says, or "" if an exception is thrown, so callers must check for "success"
        /// themselves.
        /// </summary>
        public async Task<string> SaveNotification(string _mobileNo, int _school_id, int _standard_id, int _div_id,
            string _notificationText, string _selectionName, string _selectRows, string url )
        {
            try
            {
                // The division id goes out under the key "div_ID_id", and the integer ids are sent
                // in decimal text form.
                List<KeyValuePair<string, string>> d = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "saveTeacherPostNotification"),
                    new KeyValuePair<string, string>("mobileNo", _mobileNo.ToString()),
                    new KeyValuePair<string, string>("school_id", _school_id.ToString()),
                    new KeyValuePair<string, string>("standard_id", _standard_id.ToString()),
                    new KeyValuePair<string, string>("div_ID_id", _div_id.ToString()),
                    new KeyValuePair<string, string>("notificationText", _notificationText),
                    new KeyValuePair<string, string>("selectionName", _selectionName),
                    new KeyValuePair<string, string>("selectRows", _selectRows),
                    new KeyValuePair<string, string>("url", url)
                };
                HttpContent content = new FormUrlEncodedContent(d);

                HttpResponseMessage responseMessage = await new HttpClient().PostAsync(Constants.SERVER_POST_URL, content);
                string[] result = (await responseMessage.Content.ReadAsStringAsync()).Split(new char[] { ':' });

                var status = string.Empty;
                status = await responseMessage.Content.ReadAsStringAsync();
                if (status == "success")
                {
                    // Both branches return the same body, so "success" and any other reply reach
                    // the caller unchanged.
                    return status;

                }
                return status;
            }
            catch (Exception exe)
            {
                return "";
            }
            finally
            {
               
                GC.Collect();
            }
        }
   
        /// <summary>
        /// _action is sent as the ActionType value itself. For example, "0" posts knowledgeEntry,
        /// emailId and Title, while "1" and "-2" post only knowledgeEntry and emailId. Any other
        /// value posts an empty form. The method returns "success" only for an exact "success"
        /// reply and "" for any other reply or exception.
        /// </summary>
        public async Task<string> KnowledgeShareApproval(string _action,string _knowledgeEntry, string _Title, string _emailId,  string url)
        {
            try
            {
                var client = new HttpClient();
                List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();
                // The three checks are separate ifs, but their values cannot overlap, so at most
                // one block adds fields.
                if (_action == "1")
                {
                    data.Add(new KeyValuePair<string, string>("ActionType", _action));
                    data.Add(new KeyValuePair<string, string>("knowledgeEntry", _knowledgeEntry));
                    data.Add(new KeyValuePair<string, string>("emailId", _emailId));
                }
                 if (_action == "0")
                {
                    data.Add(new KeyValuePair<string, string>("ActionType", _action));
                    data.Add(new KeyValuePair<string, string>("knowledgeEntry", _knowledgeEntry));
                    data.Add(new KeyValuePair<string, string>("emailId", _emailId));
                    data.Add(new KeyValuePair<string, string>("Title", _Title));

                }
                 if (_action == "-2")
                {
                    data.Add(new KeyValuePair<string, string>("ActionType", _action));
                    data.Add(new KeyValuePair<string, string>("knowledgeEntry", _knowledgeEntry));
                    data.Add(new KeyValuePair<string, string>("emailId", _emailId));
                }
                var content = new FormUrlEncodedContent(data);

                HttpResponseMessage response = await client.PostAsync(Constants.SERVER_POST_URL, content);

                var statusAction = (await response.Content.ReadAsStringAsync()).Split(new char[] { ':' });

                string reply = await response.Content.ReadAsStringAsync();

                // Any reply other than "success" is reduced to "", so the caller cannot see the
                // server's actual status text.
                if (reply == "success")
                {
                    return reply;
                }
                return "";
            }
            catch (Exception exe)
            {
                return "";
            }
            finally
            {
               
                GC.Collect();
            }
        }
        /// <summary>
        /// Posts ActionType thoughtsOfTheDay with the email and title. It returns the raw reply
        /// body, or "" on an exception.
        /// </summary>
        public async Task<string> ThoughtsOfTheDay(string _Title, string _emailId, string url)
        {
            try
            {
                // A null or empty title is sent as "0", so the Title field always has a value when
                // it reaches the server.
                if (string.IsNullOrEmpty(_Title))
                {
                    _Title = "0";
                }

                List<KeyValuePair<string, string>> d = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ActionType", "thoughtsOfTheDay"),
                    new KeyValuePair<string, string>("emailId", _emailId),
                    new KeyValuePair<string, string>("Title", _Title),


                };
                HttpContent content = new FormUrlEncodedContent(d);

                HttpResponseMessage response = await new HttpClient().PostAsync(Constants.SERVER_POST_URL, content);

                var statusAction = (await response.Content.ReadAsStringAsync()).Split(new char[] { ':' });

                string reply = await response.Content.ReadAsStringAsync();

                if (reply == "success")
                {
                    return reply;
                }
                // Unlike KnowledgeShareApproval, a reply other than "success" is passed through
                // unchanged rather than turned into "".
                return reply;
            }
            catch (Exception exe)
            {
                return "";
            }
            finally { GC.Collect(); }
        }
    }
}
