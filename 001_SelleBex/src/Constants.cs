using System;
using System.Collections.Generic;

namespace SelleBex
{
    public class Constants
    {
        public static string API_ROOT_URL = "";
        public static String SERVER_POST_URL = "http://school-server.example:8081/WebMethods.aspx";
        public static String BGCOLOR = "#49E9FF";
        /// <summary>
        /// The trailing slash lets relative content paths be appended directly.
        /// </summary>
        public static String SERVER_URL = "http://school-server.example:8081/Contents/";
        /// <summary>
        /// Const values are copied into calling code at compile time, unlike the static fields,
        /// which can be reassigned at runtime.
        /// </summary>
        public const string SenderID = "YOUR_SENDER_ID";

        public const string SenderProjectId = "YOUR_SENDER_PROJECT_ID";

        public static String ApplicationURL = "http://app-backend.example";

        public const string ListenConnectionString = "http://app-backend.example";
        public const string NotificationHubName = "SelleBexNotificationHub";
        /// <summary>
        /// Static lists are shared by every page and keep their contents for the app's lifetime
        /// unless a caller clears them.
        /// </summary>
        public static List<String> SelecetedImageePath = new List<String>();
        public static List<byte[]> _images = new List<byte[]>();
        public static int flag = 0;
        public static string progressMessge = "Activity in process ,kindly wait";
        public static string exceptionMessge = "Something went wrong";
        public static double BackArrowHeight = 0.025;
    }
}
