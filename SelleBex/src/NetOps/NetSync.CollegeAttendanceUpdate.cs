/*
 * Sends a college attendance update to the server as a URL-encoded form post and returns the reply
 * body as text. The form is built from the arguments in a fixed order under fixed field names, and
 * the action name is fixed. Any exception is caught and returned as an empty string, so callers
 * cannot tell a failed request from an empty reply.
 */
using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Threading.Tasks;

namespace SelleBex.NetOps
{
    partial class NetSync
    {

        public async Task<string> PostCollegeAttendanceUpdate(string _date, string _StudentFristHalPresent, string _StudentFristHalAbsent, int _school_id, int _standardId, string _divisionId, string _mobileNo, string _spec_id, string _sub_id, string _time)
        {
            // Created before the try block so that finally can reach both variables; both are
            // replaced inside the try.
            var content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>());
            var client = new HttpClient();
            try
            {


                var values = new List<KeyValuePair<string, string>>();

                values.Add(new KeyValuePair<string, string>("ActionType", "updateAttendanceCollege"));
                values.Add(new KeyValuePair<string, string>("date", _date.ToString()));
                values.Add(new KeyValuePair<string, string>("StudentFristHalPresent", _StudentFristHalPresent));
                values.Add(new KeyValuePair<string, string>("StudentFristHalAbsent", _StudentFristHalAbsent));
                // The int arguments are turned into text here, since every form value must be a
                // string.
                values.Add(new KeyValuePair<string, string>("school_id", _school_id.ToString()));
                values.Add(new KeyValuePair<string, string>("standardId", _standardId.ToString()));
                values.Add(new KeyValuePair<string, string>("divisionId", _divisionId.ToString()));
                values.Add(new KeyValuePair<string, string>("mobileNo", _mobileNo));
                values.Add(new KeyValuePair<string, string>("specId", _spec_id));
                values.Add(new KeyValuePair<string, string>("subId", _sub_id));
                values.Add(new KeyValuePair<string, string>("time", _time));

                content = new FormUrlEncodedContent(values);
                client = new HttpClient();

                // .Result blocks the calling thread until the post finishes; only reading the body
                // is awaited.
                var response = client.PostAsync(Constants.SERVER_POST_URL, content).Result;
                String RecievedString =await response.Content.ReadAsStringAsync();
                
                   // The status code is not checked, so whatever body the server sends back is
                   // returned as it is.
                   return RecievedString;



            }
            catch (Exception e)
            {
                return "";
            }
            finally
            {

                // Runs on every call, on success or on failure, and forces a full garbage
                // collection each time.
                content = null;
                client = null;
                GC.Collect();
            }
        }

    }
}
