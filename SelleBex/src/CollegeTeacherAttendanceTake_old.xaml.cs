/*
 * Declares the state of a XAML-compiled Xamarin.Forms page: dynamic JSON replies, selected ids,
 * date and time strings, pickers, images and student lists split into first and second halves.
 * Static members are shared by every instance of the page.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using XLabs.Caching;
using SelleBex.Helpers;
using Plugin.Connectivity;
using Com.OneSignal;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace SelleBex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CollegeTeacherAttendanceTake_old : ContentPage
	{
		public static string Staus;
		public static string selectedDate;
		/// <summary>
		/// The JSON replies are dynamic, so their rows are iterated and their fields read by name.
		/// </summary>
		dynamic dynJsonStudent;
		dynamic dynJsonClass;
		dynamic dynJsonSpecialization;
		dynamic dynJsonSubject;
		/// <summary>
		/// Unlike the other JSON fields this one is static, so a reply stored here outlives the
		/// page instance.
		/// </summary>
		public static dynamic dynJsonHoliday;
		dynamic dynJsonDiv;
		public static String StausAllFristHalTick, StausAllSecondHalTick;
		int school_id;
		public static int divisionId;
        public static  int standardId;
        public static  int specId;
        public static  int subId;
		/// <summary>
		/// Separate from the instance field school_id; assigning one leaves the other unchanged.
		/// </summary>
		public static int schoolid;
		public static string hourvalue;
		public static string minutevalue;

		/// <summary>
		/// These lists are created once per type, so their entries persist across page instances
		/// unless cleared.
		/// </summary>
		public static List<String> StudentFristHalflist = new List<string>();
		public static List<String> StudentSecondHalflist = new List<string>();
		public string standard;
		public static List<String> StudentFristHalfPresent = new List<String>();
		public static List<String> StudentFristHalfAbsent = new List<String>();
		public static List<String> StudentSecondHalfPresent = new List<String>();
		public static List<String> StudentSecondHalfAbsent = new List<String>();
		public ActivityIndicator indicator;
		/// <summary>
		/// ObservableCollection raises change notifications, so bound views update when students
		/// are added or removed.
		/// </summary>
		public ObservableCollection<Student> student { get; set; }
		public ListView listViewStudent;
		MyPicker classPicker, SpecializationPicker, SubjectPicker, divisionPicker, TimehourPicker, TimeminutePicker;

		int studentId;
		public Button btntodaysDate;

		public string specialization, specialization_id;
		public string subject, subject_id;

		Image allTick2;
		Image allTick1;

		Image allTick11;
	}
}
