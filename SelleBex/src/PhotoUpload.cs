/*
 * Shows a page where the user picks photos from the device gallery and sees them above the button.
 * The button asks the platform IMediaService, through DependencyService, to open the gallery. The
 * picked images arrive later as byte arrays in an "ImagesSelected" message sent by App, and the
 * handler turns each one into an Image view and appends it to _images. The subscription exists
 * only between OnAppearing and OnDisappearing, so a message sent while the page is hidden is not
 * received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{	
	public class PhotoUpload : ContentPage
	{	


        /// <summary>
        /// Raw bytes of every image received, in arrival order, kept alongside the views built from
        /// them.
        /// </summary>
        private List<byte[]> _images;

        StackLayout stackImages;
        StackLayout formComponentsSL;

        /// <summary>
        /// Stored in a field so the same delegate is passed to Subscribe each time the page
        /// appears.
        /// </summary>
        private Action<App, List<byte[]>> _onImagesSelected;

		public PhotoUpload ()
		{
			_images = new List<byte[]>();

            // Generate a vertical stack
            stackImages = new StackLayout
            {
                Padding = new Thickness(5, 10)
            };

            // Create another stack
            formComponentsSL = new StackLayout
            {
                Padding = new Thickness(5, 10)
            };

            // add button
            var photoGallery = new  Button{ Text = "Select Photos",
			Font = Font.SystemFontOfSize(NamedSize.Large),
					BorderWidth = 1, HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.CenterAndExpand};
            photoGallery.Clicked += PickPhoto;

            // Handler that receives the selected images
            _onImagesSelected = (s, images) => 
            {
                foreach (var image in images)
                {
                    // The stream factory creates a new MemoryStream over the same bytes whenever
                    // the source is read, so the image can be loaded more than once.
                    var img = new Image();

                    // convert the image data to an ImageSource object
                    img.Source = ImageSource.FromStream(() => new MemoryStream(image));
                    stackImages.Children.Add(img);

                    //add image to collection 
                    _images.Add(image);
                } 
            };

            // stackImages is added first, so received images appear above the button.
            formComponentsSL.Children.Add(stackImages);
			formComponentsSL.Children.Add(photoGallery);

            Content = formComponentsSL;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribe to receive the selected images
            MessagingCenter.Subscribe<App, List<byte[]>>(this, "ImagesSelected", _onImagesSelected);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so the handler runs only while the page is
            // shown.
            MessagingCenter.Unsubscribe<App, List<byte[]>>(this, "ImagesSelected");
        }

        private void PickPhoto(object sender, EventArgs e)
        {
            // Invoke the DependencyService
            DependencyService.Get<IMediaService>().OpenGallery();
        }

	}

}
