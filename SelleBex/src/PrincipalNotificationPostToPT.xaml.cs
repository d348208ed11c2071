/*
 * Lets a principal write a notification with a title and body, pick recipients, optionally attach
 * gallery images or a URL, and send it through NetSync. The constructor builds every control on
 * one AbsoluteLayout and wires the tap, picker and text handlers. Much of the state lives in
 * static fields on other classes: CategoryListPopUp.selectRows holds the chosen recipients,
 * TeacherAssignmentPost.url holds the chosen URL, and Constants._images, SelecetedImageePath and
 * flag hold images delivered by the "ImagesSelected" message. Each radio image records whether it
 * is selected only through the file name of its Source, and the send handler reads those names
 * back to decide which attachment checks apply. clear() resets local and static state after a
 * successful send, and OnDisappearing tears the page down except right after the iOS gallery was
 * opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PCLStorage;
using SelleBex.Helpers;
using SelleBex.NetOps;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace SelleBex
{
	public class PrincipalNotificationPostToPT : ContentPage
	{
		CategoryListPopUp popuppage;
		/// <summary>
		/// Local copy of CategoryListPopUp.selectRows. It is refreshed here in the constructor and
		/// again at the start of each send. If it is empty while a "Multiple" picker item is
		/// chosen, the send is refused.
		/// </summary>
		string selectRows = string.Empty;
		Editor NotificationTitleEntry;
		Editor NotificationEntry;
		/// <summary>
		/// Scratch holder shared by every handler for the file name read from a radio's
		/// FileImageSource. If a Source is not a FileImageSource, the name read earlier stays in
		/// place and is compared again.
		/// </summary>
		string ImageSourceName = string.Empty;
		public ActivityIndicator indicator;
		Image galleryRadio;
		Image urlRadio;
		int school_id;
		string type = string.Empty;
		string notificationtype = string.Empty;
		string mobileNo = string.Empty;
		string emailId = string.Empty;
		string schoolLogo = string.Empty;
		string Action = string.Empty;
		string filepath = string.Empty;
		string filepath1 = string.Empty;
		readonly Image assignmentImage = new Image();
		MyPicker redioPicker;
		/// <summary>
		/// Set to "open" only on iOS when the gallery is tapped. OnDisappearing checks it to skip
		/// the teardown while the picker covers this page, then empties it again.
		/// </summary>
		string gallary = string.Empty;

		public PrincipalNotificationPostToPT(string _emailId, string _schoolLogo, string _mobileNo, int _school_id, string _filepath, string _Media, string _notificationtype)
		{
			// Resets the shared static message, URL and recipient selection first, so the
			// selectRows copy taken below starts empty.
			TeacherAssignmentPost.msg = "";
			TeacherAssignmentPost.url = "";
			CategoryListPopUp.selectRows = "";
			emailId = _emailId;
			schoolLogo = _schoolLogo;
			mobileNo = _mobileNo;
			school_id = _school_id;
			type = "Principal";
			notificationtype = _notificationtype;
			// Copies the notification type into a static field on NotificationFromPrincipal before
			// the archives page can be opened from here.
			NotificationFromPrincipal.notificationtype = notificationtype;
			selectRows = CategoryListPopUp.selectRows;
			// IsRunning on this indicator doubles as the busy flag: send, preview, the picker
			// handler and the back button all check it.
			indicator = new ActivityIndicator { Color = Color.White };

			BackgroundImage = "pribg.png";

			emailId = _emailId;
			schoolLogo = _schoolLogo;

			var logo = new Image { Aspect = Aspect.AspectFit };
			// The logo address is SERVER_URL joined directly to the schoolLogo path. new Uri
			// throws if the joined string is not an absolute URI.
			logo.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL+schoolLogo));

			var notificationLabel = new Label { Text = "Notification", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };

			NotificationEntry = new Editor();
			NotificationEntry.TextColor = Color.White;
			NotificationEntry.BackgroundColor = Color.Transparent;

			NotificationTitleEntry = new Editor();
			NotificationTitleEntry.TextColor = Color.White;
			NotificationTitleEntry.BackgroundColor = Color.Transparent;

			var archivesLabel = new Label { Text = "Archives", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };

			var tapGestureRecognizerArchives = new TapGestureRecognizer();
			tapGestureRecognizerArchives.Tapped += (s, e) =>
			{
				Navigation.PushModalAsync(new NotificationFromPrincipal("Principal",school_id, schoolLogo,0,emailId,mobileNo));
			};
			archivesLabel.GestureRecognizers.Add(tapGestureRecognizerArchives);

			var previewLabel = new Label { Text = "Preview", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };

			var tapGestureRecognizerPPF = new TapGestureRecognizer();
			tapGestureRecognizerPPF.Tapped += (s, e) =>
			{
				// Preview opens only while no send is running. It gets the image bytes collected
				// in Constants._images.
				if (!indicator.IsRunning) {
					Navigation.PushPopupAsync(new NotificationImagePreview(Constants._images, _mobileNo, _school_id,0,schoolLogo), true);

				}
				else
				{
					DisplayAlert("Notification", Constants.progressMessge, "OK");
				}
			};
			previewLabel.GestureRecognizers.Add(tapGestureRecognizerPPF);

			redioPicker = new MyPicker { BackgroundColor = Color.Transparent };
			// Index 0 is always "Select All" and index 1 is the "Multiple" item. The send handler
			// tests Contains("Multiple"), and the picker handler compares the exact text, so
			// renaming these items affects both.
			if (notificationtype=="Parent") {
				redioPicker.Title = "Select Category";
				redioPicker.Items.Add("Select All");
				redioPicker.Items.Add("Multiple Category");
				
			}
			else
			{
				redioPicker.Title = "Select Teacher";
				redioPicker.Items.Add("Select All");
				redioPicker.Items.Add("Multiple Teacher");
			}
			redioPicker.SelectedIndexChanged += redioPicker_SelectedIndexChanged;		
			// The 100-character limit is attached only to the title editor; the body editor has no
			// limit.
			NotificationTitleEntry.TextChanged += OnEntryTextChanged;

			var downloadFileImage = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("send.png"), ImageSource.FromFile("send.png"), ImageSource.FromFile("Images/send.png")) };

			var downloadFileLabel = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };

			var galleryLabel = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };

			var filesImage = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };

			var galleryImage = new Image {Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };

			// Device.OnPlatform takes the iOS, Android and WinPhone values in that order. The
			// third value carries an "Images/" prefix, and the selection checks compare against
			// the bare file name.
			urlRadio = new Image {Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"))};

			galleryRadio = new Image {Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"))};
			// When the caller passes "Gallery", galleryRadio is replaced before any gesture or
			// layout is attached, so the selected-looking instance is the one that gets wired up.
			if (_Media == "Gallery")
			{
				galleryRadio = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png")) };
			}
			var galleryImageLabel = new Label { FontSize = 14, TextColor = Color.White, Text = "Gallery"};

			var urlImageLabel = new Label { FontSize = 14, TextColor = Color.White, Text = "Url"};

			var TapGestureRecognizerUrl = new TapGestureRecognizer();
			// Selects URL mode. It empties the stored URL and sets flag to 0 so a later image
			// message is accepted again. It marks Url selected and Gallery unselected, drops any
			// picked images, then opens the URL list popup without awaiting it.
			TapGestureRecognizerUrl.Tapped += (s, e) =>
			{
				TeacherAssignmentPost.url = "";
				Constants.flag = 0;
				var source = urlRadio.Source as FileImageSource;
				if (source != null)
				{
					ImageSourceName = source.File;
				}
				if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
				{
					urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
				}
				var source1 = galleryRadio.Source as FileImageSource;
				if (source1 != null)
				{
					ImageSourceName = source1.File;
				}
				// ImageSourceName still holds urlRadio's name if galleryRadio's Source is not a
				// FileImageSource.
				if (ImageSourceName.ToString() == "R1stHalfSelect.png")
				{
					galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
				}
				Constants._images.Clear();
				Constants.SelecetedImageePath.Clear();
				OpenUrlList();
			};
			urlImageLabel.GestureRecognizers.Add(TapGestureRecognizerUrl);
			urlRadio.GestureRecognizers.Add(TapGestureRecognizerUrl);

			var TapGestureRecognizerGallery = new TapGestureRecognizer();
			// Selects gallery mode, mirroring the URL handler with the radios swapped. On iOS it
			// also sets gallary so the page survives the picker covering it.
			TapGestureRecognizerGallery.Tapped += async (s, e) =>
			{ 
				switch (Device.RuntimePlatform)
				{
					case Device.iOS:
						gallary = "open";
						break;
					case Device.Android:
						break;
				}
				TeacherAssignmentPost.url = "";
				Constants.flag = 0;
				var source = galleryRadio.Source as FileImageSource;
				if (source != null)
				{
					ImageSourceName = source.File;
				}
				if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
				{
					galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
				}
				var source1 = urlRadio.Source as FileImageSource;
				if (source1 != null)
				{
					ImageSourceName = source1.File;
				}
				if (ImageSourceName.ToString() == "R1stHalfSelect.png")
				{
					urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
				}
				// The storage permission is checked and, if not granted, requested. The resulting
				// status is not tested before the gallery opens below.
				var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
				if (status != PermissionStatus.Granted)
				{
					var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
					status = results[Permission.Storage];
				}
				// Old images are cleared before the picker opens, so the next "ImagesSelected"
				// batch replaces them instead of adding to them.
				Constants._images.Clear();
				Constants.SelecetedImageePath.Clear();
				DependencyService.Get<IMediaService>().OpenGallery();
			};
			galleryImageLabel.GestureRecognizers.Add(TapGestureRecognizerGallery);
			galleryRadio.GestureRecognizers.Add(TapGestureRecognizerGallery);

			var TapGestureRecognizerSend = new TapGestureRecognizer();
			// The indicator check at the top makes repeat taps return while a send is in progress.
			// Validation runs in this order: connectivity, then the required fields, then the
			// recipient selection for "Multiple", then images when Gallery is selected, then a URL
			// when Url is selected.
			TapGestureRecognizerSend.Tapped += async (s, e) =>
			{
				if (indicator.IsRunning)
				    return;
				indicator.IsRunning = true;
				filepath1 = TeacherAssignmentPost.url;
				selectRows = CategoryListPopUp.selectRows;

				var Attachment = false;
				var gallaryAttachment = false;
				await Task.Delay(300);
				var source = urlRadio.Source as FileImageSource;
				if (source != null)
				{
					ImageSourceName = source.File;
				}
				// The radio states are read back from the image file names. A radio counts as
				// selected only when its name is exactly "R1stHalfSelect.png".
				if (ImageSourceName.ToString() == "R1stHalfSelect.png")
				{
					Attachment = true;
				}
				var source1 = galleryRadio.Source as FileImageSource;
				if (source1 != null)
				{
					ImageSourceName = source1.File;
				}
				if (ImageSourceName.ToString() == "R1stHalfSelect.png")
				{
					gallaryAttachment = true;
				}
				string sh = string.Empty;
				// sh stays empty unless the title, body and picker are all filled. For example,
				// choosing "Select All" gives sh = "Select All".
				if (redioPicker.SelectedIndex != -1 && NotificationTitleEntry.Text != null && NotificationTitleEntry.Text != "" && NotificationEntry.Text != null && NotificationEntry.Text != "")
				{
					sh = redioPicker.Items[redioPicker.SelectedIndex];
				}
				if (CrossConnectivity.Current.IsConnected)
				{
					if (NotificationTitleEntry.Text == "" || NotificationTitleEntry.Text == null || NotificationEntry.Text == "" || NotificationEntry.Text == null || redioPicker.SelectedIndex == -1)
					{
						await DisplayAlert("", "Please Fill all details", "OK");
						indicator.IsRunning = false;
					}
					else{	
						
						// Both "Multiple Category" and "Multiple Teacher" contain "Multiple", so
						// one test covers both notification types.
						if (redioPicker.Items[redioPicker.SelectedIndex].Contains("Multiple") && string.IsNullOrEmpty(selectRows))
						{
							if (notificationtype=="Parent") {
								await DisplayAlert("Notification", "Please Select atleast one Category", "OK");
							}
							else
							{
								await DisplayAlert("Notification", "Please Select atleast one Teacher", "OK");
							}
							indicator.IsRunning = false;
						}
						else if (gallaryAttachment == true && Constants.SelecetedImageePath.Count == 0)
						{
							await DisplayAlert("Notification", "Please Select Images", "OK");
							indicator.IsRunning = false;
						}
						else if (Attachment == true && filepath1 == "")
						{
							await DisplayAlert("Notification", "Please Select Url", "OK");
							indicator.IsRunning = false;
						}
						else
						{
							indicator.IsRunning = true;

							// Posts the text, the chosen item text, the selected rows and the URL.
							// Only the exact string "success" counts as success. Images are
							// uploaded only after this post succeeds, so an upload failure comes
							// after the text has already been accepted.
							var result = await NetSync.PrincipalNotificaionPTPost(_notificationtype, emailId, NotificationTitleEntry.Text, NotificationEntry.Text, sh, selectRows, filepath1);
							if (result == "success")
							{
								if (gallaryAttachment == true && Constants.SelecetedImageePath.Count > 0)
								{
									// The first upload that fails stops the loop, so its result
									// decides the message shown. On a platform other than iOS or
									// Android, result keeps the post's value.
									foreach (var imagePath in Constants.SelecetedImageePath)
									{
										switch (Device.RuntimePlatform)
										{
											case Device.iOS:
												// iOS and Android use different upload calls, and
												// both are keyed by the notification title.
												result = await NetSync.UploadNotificationDetailsiOS(mobileNo, school_id, NotificationTitleEntry.Text, imagePath);
												break;
											case Device.Android:
												result = await NetSync.PostTaskImageUpload(school_id, mobileNo, NotificationTitleEntry.Text, imagePath);
												break;
										}
										if (result != "success")
											break;
									}
									if (result == "success")
									{
										await DisplayAlert("Notification", "Notification sent successfully ", "OK");
										clear();

									}
									else
									{
										await DisplayAlert("Notification", "Unable to Send Notification,Please try again", "OK");
									}
								}
								else
								{
									await DisplayAlert("Notification", "Notification sent successfully ", "OK");
									clear();
								}
							}
							else
							{
								await DisplayAlert("Notification", "Unable to Send Notification,Please try again", "OK");
							}
							// Reached after every outcome of the post, so the busy flag is
							// released whether the send succeeds or fails.
							indicator.IsRunning = false;
						}
					}
				}
				else
				{
					await DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
					indicator.IsRunning = false;
				}

			};
			downloadFileImage.GestureRecognizers.Add(TapGestureRecognizerSend);

			var absoluteForCarousel = new AbsoluteLayout();
			var backLayoutImage= new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png")) };
			var TapGestureRecognizerBackImage = new TapGestureRecognizer();
			TapGestureRecognizerBackImage.Tapped += (s, e) =>
			{
				// The on-screen back image goes straight to PrincipalSubNotification as a modal
				// page, without the indicator check the hardware back button makes.
				Navigation.PushModalAsync(new PrincipalSubNotification(emailId, schoolLogo, mobileNo, school_id));
			};
			backLayoutImage.GestureRecognizers.Add(TapGestureRecognizerBackImage);

			// With AbsoluteLayoutFlags.All every value is proportional: x and y share out the
			// space left after the size, and width and height are fractions of the layout. For
			// example, width 0.3 at x 1.01 puts the left edge at 1.01 × 0.7W ≈ 0.707W, so the
			// label reaches just past the right edge.
			AbsoluteLayout.SetLayoutBounds(previewLabel, new Rectangle(0.05, 0.1, 0.3, 0.1));
			AbsoluteLayout.SetLayoutBounds(archivesLabel, new Rectangle(1.01,0.1, 0.3, 0.1));
			// y of -0.05 with height 0.2 puts the top at -0.05 × 0.8H = -0.04H, slightly above the
			// layout.
			AbsoluteLayout.SetLayoutBounds(logo,
														new Rectangle(
														0.5,
														-0.05 ,
														0.2,
														0.2));
			AbsoluteLayout.SetLayoutBounds(notificationLabel,
														new Rectangle(
														0.6,
														0.2 ,
														0.4,
														0.18));
			// galleryLabel has the same bounds as NotificationTitleEntry. The rec.png image is the
			// backdrop drawn under the title editor. filesImage with NotificationEntry and
			// downloadFileLabel with redioPicker are paired the same way.
			AbsoluteLayout.SetLayoutBounds(galleryLabel,
														new Rectangle(
														0.5,
														0.27 ,
														0.8,
														0.1));
			AbsoluteLayout.SetLayoutBounds(NotificationTitleEntry,
														new Rectangle(
														0.5,
														0.27 ,
														0.8,
														0.1));
			AbsoluteLayout.SetLayoutBounds(galleryRadio,
														new Rectangle(
														Device.OnPlatform(0.42, 0.42, 0.42),
														0.37 ,
														Device.OnPlatform(0.055, 0.055, 0.055),
														Device.OnPlatform(0.035, 0.035, 0.035)));
			AbsoluteLayout.SetLayoutBounds(galleryImageLabel,
														new Rectangle(
														0.6,
														0.387 ,
														0.199,
														0.08));
			AbsoluteLayout.SetLayoutBounds(urlRadio,
														new Rectangle(
														Device.OnPlatform(0.1, 0.1, 0.1),
														0.37 ,
														Device.OnPlatform(0.055,0.055, 0.055),
														Device.OnPlatform(0.035, 0.035, 0.035)));
			AbsoluteLayout.SetLayoutBounds(urlImageLabel,
														new Rectangle(
														0.2,
														0.387 ,
														0.15,
														0.08));
			AbsoluteLayout.SetLayoutBounds(filesImage,
														new Rectangle(
														0.5,
														0.55 ,
														0.8,
														0.28));
			AbsoluteLayout.SetLayoutBounds(NotificationEntry,
														new Rectangle(
														0.5,
														0.55 ,
														0.8,
														0.28));
			// Centred horizontally at 45% width. For a 1000-unit-high layout, height 0.1 gives 100
			// units and a top at 0.92 × 900 = 828.
			AbsoluteLayout.SetLayoutBounds(downloadFileImage,
														new Rectangle(
														0.5,
														0.92 ,
														0.45,
														0.1));

			AbsoluteLayout.SetLayoutBounds(downloadFileLabel,
														new Rectangle(
														0.5,
														0.77 ,
														0.8,
														0.1));
			AbsoluteLayout.SetLayoutBounds(redioPicker,
														new Rectangle(
														0.5,
														0.77 ,
														0.8,
														0.1));
			AbsoluteLayout.SetLayoutBounds(backLayoutImage,
			                               new Rectangle(
			                               0.01,
			                               0.04,
			                               0.075,
			                               0.05));
			AbsoluteLayout.SetLayoutBounds(indicator,
			                              new Rectangle(
			                              Device.OnPlatform(0.5, 0.5, 0.5),
			                              Device.OnPlatform(0.5, 0.5, 0.5),
			                              Device.OnPlatform(0.3, 0.3, 0.3),
										  Device.OnPlatform(0.3, 0.3, 0.3)));

			AbsoluteLayout.SetLayoutFlags(previewLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(archivesLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(notificationLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(downloadFileLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(redioPicker, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(galleryLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(NotificationTitleEntry, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(galleryRadio, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(galleryImageLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(urlRadio, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(urlImageLabel, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(filesImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(NotificationEntry, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(downloadFileImage, AbsoluteLayoutFlags.All);			
			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(backLayoutImage, AbsoluteLayoutFlags.All);

			// Children added later draw on top, so each backdrop image is added before the control
			// it sits under.
			absoluteForCarousel.Children.Add(previewLabel);
			absoluteForCarousel.Children.Add(archivesLabel);
			absoluteForCarousel.Children.Add(downloadFileLabel);
			absoluteForCarousel.Children.Add(redioPicker);
			absoluteForCarousel.Children.Add(logo);
			absoluteForCarousel.Children.Add(notificationLabel);
			absoluteForCarousel.Children.Add(galleryLabel);
			absoluteForCarousel.Children.Add(NotificationTitleEntry);
			absoluteForCarousel.Children.Add(galleryRadio);
			absoluteForCarousel.Children.Add(galleryImageLabel);
			absoluteForCarousel.Children.Add(urlRadio);
			absoluteForCarousel.Children.Add(urlImageLabel);
			absoluteForCarousel.Children.Add(filesImage);
			absoluteForCarousel.Children.Add(NotificationEntry);
			absoluteForCarousel.Children.Add(filesImage);
			absoluteForCarousel.Children.Add(downloadFileImage);
			absoluteForCarousel.Children.Add(indicator);
			absoluteForCarousel.Children.Add(backLayoutImage);

			Content = absoluteForCarousel;

			// Receives picked images from App. Items are added only while flag is 0, and flag
			// becomes 1 after the batch, so later messages are ignored until a radio tap resets
			// it. Any exception while adding shows the generic alert.
			MessagingCenter.Subscribe<App,List<ImageDataContainer>>(this,"ImagesSelected", (sender,imagesData) =>
			{
				
				try
				{
					foreach (var imageData in imagesData)
					{
						new Image().Source = ImageSource.FromStream(() => new MemoryStream(imageData.imgbytearray));

						if (Constants.flag == 0)
						{
							Constants._images.Add(imageData.imgbytearray);
							Constants.SelecetedImageePath.Add(imageData.imgpath);
						}
					}
					Constants.flag = 1;
				}
				catch (Exception)
				{
					DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
				}

			});
		}

		/// <summary>
		/// When the text goes over 100 characters, it reverts to the previous value. For example, a
		/// paste that makes 105 characters restores the earlier text. The handler is detached
		/// during the revert so the assignment does not re-enter it.
		/// </summary>
		void OnEntryTextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = (Editor)sender;
            if (entry.Text.Length> 100)
            {
                var text = entry.Text;
                entry.TextChanged -= OnEntryTextChanged;
                entry.Text = e.OldTextValue;
                entry.TextChanged += OnEntryTextChanged;
            }

		}

		/// <summary>
		/// Returns the form to its empty state after a successful send. It also resets the static
		/// URL, the image lists and CategoryListPopUp.selectRows, so the next send's copy starts
		/// empty.
		/// </summary>
		public void clear()
		{
			Constants._images = new List<byte[]>();
			selectRows = "";
			type = "";
			filepath1 = "";
			filepath = "";
			TeacherAssignmentPost.url = "";
			NotificationEntry.Text = "";
			NotificationTitleEntry.Text = "";
			// Setting -1 raises SelectedIndexChanged, and the handler's first check ignores -1.
			redioPicker.SelectedIndex=-1;
			var gallerySource = galleryRadio.Source as FileImageSource;
			if(gallerySource !=null)
			{
				ImageSourceName = gallerySource.File;
			}
			galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
			var source1 = urlRadio.Source as FileImageSource;
			if (source1 != null)
			{
				ImageSourceName = source1.File;
			}
			urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
			Constants.SelecetedImageePath.Clear();
			Constants._images.Clear();
			CategoryListPopUp.selectRows = "";
		}

		/// <summary>
		/// async void, so the tap handler that calls it carries on at once. A failure to push the
		/// popup shows the generic alert.
		/// </summary>
		public async void OpenUrlList()
		{
			try
			{
				await Navigation.PushPopupAsync(new UrlList("Principal", emailId, school_id.ToString()), true);
			}
			catch (Exception)
			{
				DisplayAlert("Notification", Constants.exceptionMessge, "OK");
			}
		}

        /// <summary>
        /// Each new selection empties CategoryListPopUp.selectRows, so switching to "Select All"
        /// drops earlier choices. Choosing the "Multiple" item opens the category or teacher popup.
        /// While a send is running, the new selection stays, but only a progress alert is shown.
        /// Types other than "Parent" and "Teacher" take no action.
        /// </summary>
        void redioPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (redioPicker.SelectedIndex != -1)
			{
			    if(!indicator.IsRunning)
			    {
 			if (redioPicker.SelectedIndex != -1)
				{
					if (notificationtype == "Parent")
					{
						CategoryListPopUp.selectRows = "";
						if (redioPicker.Items[redioPicker.SelectedIndex] == "Multiple Category")
						{
							var source = urlRadio.Source as FileImageSource;
							if (source != null)
							{
								ImageSourceName = source.File;
							}
							var st1 = ImageSourceName.ToString() == "R1stHalfSelect.png";
							var source1 = galleryRadio.Source as FileImageSource;
							if (source1 != null)
							{
								ImageSourceName = source1.File;
							}
							var st2 = ImageSourceName.ToString() == "R1stHalfSelect.png";
							Navigation.PushPopupAsync(popuppage = new CategoryListPopUp("Parent", school_id.ToString()), true);
						}
					}
					else if (notificationtype == "Teacher")
					{
						CategoryListPopUp.selectRows = "";
						if (redioPicker.Items[redioPicker.SelectedIndex] == "Multiple Teacher")
						{
							var source = urlRadio.Source as FileImageSource;
							if (source != null)
							{
								ImageSourceName = source.File;
							}
							var st1 = ImageSourceName.ToString() == "R1stHalfSelect.png";
							var source1 = galleryRadio.Source as FileImageSource;
							if (source1 != null)
							{
								ImageSourceName = source1.File;
							}
							var st2 = ImageSourceName.ToString() == "R1stHalfSelect.png";
							Navigation.PushPopupAsync(popuppage = new CategoryListPopUp("Teacher", school_id.ToString()), true);
						}
					}
						}
			    }
			    else
			    {
			        DisplayAlert("Notification",Constants.progressMessge,"OK");
			    }
			}
          
        }

		/// <summary>
		/// Static popup flags decide what back does. If a nested preview popup is open, only that
		/// one is popped, and NotificationImagePreview.popstatus is set true so the next press pops
		/// the outer popup. With no popup open, it leaves for PrincipalSubNotification unless a
		/// send is running. Returning true always consumes the event.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (NotificationImagePreview.popstatus==true || CategoryListPopUp.popup==true) {
				if (ImagePreviewAssignment.popstatus==true || PreviewCategoryListPopUp.popstatus==true)
				{
					PreviewCategoryListPopUp.popstatus = false;
					ImagePreviewAssignment.popstatus = false;
					Navigation.PopPopupAsync(true);
					NotificationImagePreview.popstatus = true;
				}
				else
				{
					CategoryListPopUp.popup = false;
					NotificationImagePreview.popstatus = false;
					Navigation.PopPopupAsync(true);
				}

			}
			else
			{
			    if (!indicator.IsRunning)
			    {
                    Navigation.PushModalAsync(new PrincipalSubNotification(emailId, schoolLogo, mobileNo, school_id));
			    }
			    else
			    {
			        DisplayAlert("Notification", Constants.progressMessge, "OK");
			    }
			}
			return true;
		}

		/// <summary>
		/// The teardown unsubscribes from "ImagesSelected", drops the content and controls, and
		/// clears the images. After an iOS gallery tap, gallary is "open", so that one
		/// disappearance is skipped. gallary is then emptied, so the next disappearance tears down.
		/// </summary>
		protected override void OnDisappearing()
		{
			if (gallary == "")
			{
				base.OnDisappearing();
				MessagingCenter.Unsubscribe<App, List<ImageDataContainer>>(this, "ImagesSelected");
				Content = null;
				NotificationEntry = null;
				NotificationTitleEntry = null;
				urlRadio = null; ;
				galleryRadio = null; ;
				Constants._images.Clear();
				GC.Collect();

			}
			gallary = string.Empty;
		}
	}
}
