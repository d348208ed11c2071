/*
 * Holds static settings shared across the app. These are server addresses, which the
 * SELLEBEX_SERVER environment variable can redirect, plus notification identifiers, UI text and
 * colour, and platform checks. It also keeps mutable lists and a flag that any referencing code
 * reads and changes.
 */
using System;
using System.Collections.Generic;

namespace SelleBex
{
    public class Constants
    {
        public static string API_ROOT_URL = "";
        /// <summary>
        /// The pattern match takes the environment value only when the variable is set, and appends
        /// the page name directly to it. Otherwise it falls back to the fixed address.
        /// </summary>
        public static String SERVER_POST_URL = Environment.GetEnvironmentVariable("SELLEBEX_SERVER") is string server ? server + "WebMethods.aspx" : "http://school-server.example:8081/WebMethods.aspx";
        public static String BGCOLOR = "#49E9FF";
        /// <summary>
        /// The trailing slash lets relative content paths be appended directly. SELLEBEX_SERVER, where it is
        /// set (for example http://127.0.0.1:5080/), points both addresses at another server.
        /// </summary>
        public static String SERVER_URL = Environment.GetEnvironmentVariable("SELLEBEX_SERVER") is string server ? server + "Contents/" : "http://school-server.example:8081/Contents/";
        public const string SenderID = "YOUR_SENDER_ID";

        public const string SenderProjectId = "YOUR_SENDER_PROJECT_ID";

        public static String ApplicationURL = "http://app-backend.example";

        public const string ListenConnectionString = "http://app-backend.example";
        public const string NotificationHubName = "SelleBexNotificationHub";
        /// <summary>
        /// These static lists persist for the process lifetime, so entries remain until some code
        /// clears them.
        /// </summary>
        public static List<String> SelecetedImageePath = new List<String>();
        public static List<byte[]> _images = new List<byte[]>();
        public static int flag = 0;
        public static string progressMessge = "Activity in process ,kindly wait";
        public static string exceptionMessge = "Something went wrong";
        public static double BackArrowHeight = 0.025;
        public const string SUCCESS = "success";
        /// <summary>
        /// These are expression-bodied properties, so each read compares the current runtime
        /// platform again.
        /// </summary>
        public static bool IS_IOS => Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS;
        public static bool IS_ANDROID => Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android;
    }
}
