/*
 * Shows one image full-page with pinch zoom and a back control that returns to the page named by
 * the caller. The constructor stores the caller's ids, takes the picture from a URL or an existing
 * Image, and puts it with the back image in an AbsoluteLayout inside a horizontal ScrollView.
 * Pinch state lives in captured locals across gesture events. The back tap and the hardware back
 * button both push a new modal TimeTable, Scores or AssignmentDescription built from the stored
 * fields.
 */
using System;
using System.Linq;

using Xamarin.Forms;

using Xamarin;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using SelleBex.NetOps;

namespace SelleBex
{
    public class ImagePreviewOriginal : ContentPage
    {
        /// <summary>
        /// These are read only on leaving, to rebuild the opening page; formName selects which
        /// page.
        /// </summary>
        int studentId;
        int school_id;
        string assignmentId = string.Empty;
        string type = string.Empty;
        string schoolLogo = string.Empty;
        string mobileNo = string.Empty;
        string formName = string.Empty;
        /// <summary>
        /// The url wins when it is non-empty; otherwise img must be non-null because its Source is
        /// read.
        /// </summary>
        public ImagePreviewOriginal(string _formName, string _type, Image img, string url, string _assignmentId,
                                   string _schoolLogo, string _mobileNo, int _school_id, int _studentId)
        {
            {
                formName = _formName;
                type = _type;
                schoolLogo = _schoolLogo;
                mobileNo = _mobileNo;
                school_id = _school_id;
                studentId = _studentId;
                assignmentId = _assignmentId;
                if (_type == "Parent")
                    BackgroundImage = "bgblack.png";
                else
                    BackgroundImage = "tea_bg.png";

                Image tempImage = new Image()
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 600,
                    WidthRequest = 200,
                    AnchorY = 50,
                };
                // A non-empty url that is not an absolute URI makes the Uri constructor throw
                // here.
                if (string.IsNullOrEmpty(url))
                    tempImage.Source = img.Source;
                else
                    tempImage.Source = ImageSource.FromUri(new Uri(url));

                // The pinch handler captures these, so they persist between its events:
                // currentScale accumulates over gestures, and the offsets hold the translation
                // left by the last completed pinch.
                double currentScale = 1;
                double startScale = 1;
                double xOffset = 0;
                double yOffset = 0;

                var pinchGesture = new PinchGestureRecognizer();
                pinchGesture.PinchUpdated += (sender, e) =>
                {

                    // Content here is the page's Content, the scroll view, so the back image
                    // scales and moves with the picture.
                    if (e.Status == GestureStatus.Started)
                    {
                        // Store the current scale factor applied to the wrapped user interface element,
                        // and zero the components for the center point of the translate transform.
                        startScale = Content.Scale;
                        // Scaling from the top-left grows right and down; the translation below
                        // then shifts the view so the pinch point stays put.
                        Content.AnchorX = 0;
                        Content.AnchorY = 0;
                    }
                    if (e.Status == GestureStatus.Running)
                    {
                        // Calculate the scale factor to be applied.
                        currentScale += (e.Scale - 1) * startScale;
                        // For example, startScale 1 and e.Scale 1.1 give 1.1; e.Scale 0.8 would
                        // give 0.8, which is raised to 1 so the view never shrinks below its
                        // natural size.
                        currentScale = Math.Max(1, currentScale);

                        // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
                        // so get the X pixel coordinate.
                        double renderedX = Content.X + xOffset;
                        double deltaX = renderedX / Width;
                        double deltaWidth = Width / (Content.Width * startScale);
                        // With page and content both 400 wide, X 0, no offset and startScale 1,
                        // originX equals ScaleOrigin.X, say 0.5; going to scale 1.2 then gives
                        // targetX = -(0.5 * 400) * 0.2 = -40.
                        double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;
                        // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
                        // so get the Y pixel coordinate.
                        double renderedY = Content.Y + yOffset;
                        double deltaY = renderedY / Height;
                        double deltaHeight = Height / (Content.Height * startScale);
                        double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                        // Calculate the transformed element pixel coordinates.
                        double targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
                        double targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);

                        // Apply translation based on the change in origin.
                        Content.TranslationX = targetX.Clamp(-Content.Width * (currentScale - 1), 0);
                        Content.TranslationY = targetY.Clamp(-Content.Height * (currentScale - 1), 0);

                        // Apply scale factor
                        Content.Scale = currentScale;
                    }
                    if (e.Status == GestureStatus.Completed)
                    {
                        // Store the translation delta's of the wrapped user interface element.
                        xOffset = Content.TranslationX;
                        yOffset = Content.TranslationY;
                    }
                };

                var backLabel = new Image
                {
                    Aspect = Aspect.Fill,
                    Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
                       ImageSource.FromFile("backbtn.png"),
                       ImageSource.FromFile("Images/backbtn.png")),

                };

                var backButtonTap = new TapGestureRecognizer();
                backButtonTap.Tapped += (s, e) =>
                {
                    // Only these three exact names navigate; other values do nothing.
                    // OnBackButtonPressed repeats this choice, so change both together.
                    if (formName == "TimeTable")
                    {
                        Navigation.PushModalAsync(new TimeTable(mobileNo, school_id, studentId, schoolLogo));
                    }
                    if (formName == "Scores")
                    {
                        Navigation.PushModalAsync(new Scores(mobileNo, school_id, studentId, schoolLogo));
                    }
                    if (formName == "AssignmentDescription")
                    {
                        Navigation.PushModalAsync(new AssignmentDescription(type, assignmentId, schoolLogo, mobileNo, school_id, studentId));
                    }
                };

                AbsoluteLayout AbsoluteLayoutImage = new AbsoluteLayout();

                AbsoluteLayout.SetLayoutBounds(backLabel, new Rectangle(0.02, 0.05, 0.1, 0.05));
                // The flags make these rectangles proportional; with height 1 the image has no
                // free space, so its 0.2 y still puts it at the top.
                AbsoluteLayout.SetLayoutBounds(tempImage, new Rectangle(0, 0.2, 1, 1));

                AbsoluteLayout.SetLayoutFlags(backLabel, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutFlags(tempImage, AbsoluteLayoutFlags.All);
                AbsoluteLayoutImage.Children.Add(tempImage);
                AbsoluteLayoutImage.Children.Add(backLabel);

                ScrollView AssignmentScrollView = new ScrollView
                {
                    Orientation = ScrollOrientation.Horizontal,
                    Content = AbsoluteLayoutImage,
                };

                backLabel.GestureRecognizers.Add(backButtonTap);
                AssignmentScrollView.GestureRecognizers.Add(pinchGesture);

                // This call is not awaited, and it runs before the scroll view becomes the page's
                // Content.
                AssignmentScrollView.ScrollToAsync(tempImage, ScrollToPosition.MakeVisible, true);

                Content = AssignmentScrollView;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (formName == "TimeTable")
            {
                Navigation.PushModalAsync(new TimeTable(mobileNo, school_id, studentId, schoolLogo));
            }
            if (formName == "Scores")
            {
                Navigation.PushModalAsync(new Scores(mobileNo, school_id, studentId, schoolLogo));
            }
            if (formName == "AssignmentDescription")
            {
                Navigation.PushModalAsync(new AssignmentDescription(type, assignmentId, schoolLogo, mobileNo, school_id, studentId));
            }
            // Returning true stops the default back handling, so an unknown formName leaves the
            // user on this page.
            return true;
        }

        protected override void OnDisappearing()
        {
            // Dropping Content releases the view tree, including the image, before a full
            // collection is forced.
            Content = null;
            GC.Collect();
            base.OnDisappearing();
        }
    }
}
