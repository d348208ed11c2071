/*
 * Runs a splash animation that shows one logo image at a time and then moves on to the first real
 * page. The constructor puts nine images in one centered stack with only the first visible.
 * OnAppearing starts a timer that, every 0.35 seconds, hides all the images and shows the next
 * one. After the ninth image the timer calls nextCall, which checks the local Skooldb record to
 * choose between LanguageSelection and Main. The back button closes the app through a platform
 * service.
 */
using System;

using Xamarin.Forms;
using SelleBex.App_Code;
using SelleBex.SkoolSQLite;
using Com.OneSignal.Abstractions;
using Com.OneSignal;
using SelleBex.NetOps;

namespace SelleBex
{
    public class SplashScreen : ContentPage
    {
        public SplashScreen()
        {
            this.BackgroundImage = "bg.png";
            animationImg1 = new Image();
            animationImg1.Source = "logo1.png";
            animationImg2 = new Image();
            animationImg2.Source = "logo2.png";
            animationImg3 = new Image();
            animationImg3.Source = "logo3.png";
            animationImg4 = new Image();
            animationImg4.Source = "logo4.png";
            animationImg5 = new Image();
            animationImg5.Source = "logo5.png";
            animationImg6 = new Image();
            animationImg6.Source = "logo6.png";
            animationImg7 = new Image();
            animationImg7.Source = "logo7.png";
            animationImg8 = new Image();
            animationImg8.Source = "logo7.png";
            animationImg9 = new Image();
            animationImg9.Source = "logo9.png";

            BackgroundColor = Color.Black;
            var stack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // All nine images share one stack, so hiding the others is what makes each frame
            // replace the last instead of appearing below it.
            hideAll();

            animationImg1.IsVisible = true;

            stack.Children.Add(animationImg1);
            stack.Children.Add(animationImg2);
            stack.Children.Add(animationImg3);
            stack.Children.Add(animationImg4);
            stack.Children.Add(animationImg5);
            stack.Children.Add(animationImg6);
            stack.Children.Add(animationImg7);
            stack.Children.Add(animationImg8);
            stack.Children.Add(animationImg9);


            Content = stack;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            animateLogo();
        }
        private void animateLogo()
        {
            // counter is increased before it is checked, so the first tick at 0.35 s shows image
            // 2. The tick where it reaches 10, about 3.15 s in, calls nextCall, and the following
            // tick sees 11 and returns false to stop the timer.
            int counter = 1;
            Device.StartTimer(TimeSpan.FromSeconds(0.35), () =>
            {
                counter++;
                if (counter <= 10)
                {
                    // This also runs on the tick that calls nextCall, so every image is hidden
                    // while the next page is pushed.
                    hideAll();
                    switch (counter)
                    {
                        case 2:
                           
                    	animationImg2.IsVisible = true;
                            break;
                        case 3:
                        
                    	animationImg3.IsVisible = true;
                            break;
                        case 4:
                        
                    	animationImg4.IsVisible = true;
                            break;
                        case 5:
                        
                    	animationImg5.IsVisible = true;
                            break;
                        case 6:
                        
                           animationImg6.IsVisible = true;
                            break;
                        case 7:

                            animationImg7.IsVisible = true;
                            break;
                        case 8:
                        
                    	animationImg8.IsVisible = true;
                            break;
                        case 9:

                            animationImg9.IsVisible = true;
                            break;
                        case 10:
                            nextCall();
                            break;
                    }
                    return true; // True = Repeat again, False = Stop the timer
                }
                else
                {
                    return false;
                }
            }
            );
        }

        public void nextCall()
        {
            SkoolSQLite.Skooldb skoolDB = new SkoolSQLite.Skooldb();

            bool userData = false;
            // Only the first row is read. With no rows, or a false islanguageFristTime, userData
            // stays false and LanguageSelection is shown; only a true value goes straight to Main.
            foreach (var content in skoolDB.isUserFristTimn())
            {
                userData = content.islanguageFristTime;
                break;
            }
            if (!userData)
            {
                this.Navigation.PushModalAsync(new LanguageSelection("", "",0,0,"",""));
            }
            else
            {
                Navigation.PushModalAsync(new Main());
            }
        }
        private Image animationImg1;
        private Image animationImg2;
        private Image animationImg3;
        private Image animationImg4;
        private Image animationImg5;
        private Image animationImg6;
        private Image animationImg7;
        private Image animationImg8;
        private Image animationImg9;
        private void hideAll()
        {
            animationImg1.IsVisible = false;
            animationImg2.IsVisible = false;
            animationImg3.IsVisible = false;
            animationImg4.IsVisible = false;
            animationImg5.IsVisible = false;
            animationImg6.IsVisible = false;
            animationImg7.IsVisible = false;
            animationImg8.IsVisible = false;
            animationImg9.IsVisible = false;

        }

        /// <summary>
        /// Registers IdsAvailable with OneSignal so the OneSignal user id is sent to
        /// NetSync.UpdateGcmid once it is available.
        /// </summary>
        private void ListenForPushIds()
        {
            OneSignal.Current.IdsAvailable(IdsAvailable);
        }
        private void IdsAvailable(string userID, string pushToken)
        {
            NetSync.UpdateGcmid(userID, "5550100000", "Parent");

        }


        protected override bool OnBackButtonPressed()
        {
            // If no ICloseApplication is registered for the platform, back does nothing; returning
            // true in both cases stops the default back handling.
            ICloseApplication closer = DependencyService.Get<ICloseApplication>();
            if (closer != null)
                closer.closeApplication();
            return true;
        }

        protected override void OnDisappearing()
        {
            // Forces a garbage collection as the splash page leaves the screen.
            GC.Collect();
        }


    }
}
