/*
 * Handles the button that opens the date popup for taking attendance. It first checks that the
 * class, specialization, subject, hour and minute pickers all have selections. It then stores the
 * chosen standard's id in a static field, sets a static flag on TeacherAttendanceEdit and pushes a
 * CalanderPopUp in "Take" mode; closing the popup reruns MyOnAppearing.
 */
using System;
using System.Net.Http;

using Newtonsoft.Json;

using Xamarin.Forms;

using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace SelleBex
{
	public partial class CollegeTeacherAttendanceTake : ContentPage
    {

        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            if (classPicker.SelectedIndex != -1 && SpecializationPicker.SelectedIndex != -1 && SubjectPicker.SelectedIndex != -1
                      && TimehourPicker.SelectedIndex != -1 && TimeminutePicker.SelectedIndex != -1)
            {

                string standardName = classPicker.Items[classPicker.SelectedIndex];
                CollegeTeacherAttendanceTake.standardId = nameToId[standardName];
                if (SpecializationPicker.Items[SpecializationPicker.SelectedIndex] == "No Specialization")
                {
                    // A division is required only when "No Specialization" is chosen; with any
                    // other specialization the popup opens without checking the division.
                    if (divisionPicker.SelectedIndex == -1)
                    {
                        await DisplayAlert("Select", "Please make a selection", "OK");
                        return;
                    }
                    TeacherAttendanceEdit.flag=1;

                    var popup = new CalanderPopUp(btntodaysDate,TeacherAttendanceEdit.flag,mobileNo,school_id,schoolLogo,"Take");
                    // Subscribing before the push makes closing the popup rerun MyOnAppearing on
                    // this page.
                    popup.Disappearing += MyOnAppearing;
                    await Navigation.PushPopupAsync(popup,true);
                }
                else
                {
                    TeacherAttendanceEdit.flag = 1;
                    var popup = new CalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, mobileNo,school_id,schoolLogo,"Take");
                    popup.Disappearing += MyOnAppearing;
                    await Navigation.PushPopupAsync(popup,true);
                }

            }
            else
                await DisplayAlert("Attendance", "Please select Standard", "Ok");
        }

    }
}
