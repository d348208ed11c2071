/*
 * Builds a Xamarin.Forms page with a nested list cell type. Each cell shows a vertical stack
 * holding a label that displays the bound item's "msg" value. The page constructor adds no content
 * of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    public class TeacherKnowledgePost : ContentPage
    {
        public class CustomVeggieCell : ViewCell
        {
            public CustomVeggieCell()
            {

                Label name = new Label { Text = "I am a simple page", BackgroundColor = Color.Black, Font = Font.SystemFontOfSize(30), WidthRequest = 150, HeightRequest = 40 };
                Label empty = new Label { WidthRequest = 50, HeightRequest = 100 };

                Label description = new Label() { };
                Label messageLabel = new Label
                {

                };

                StackLayout innerLayout = new StackLayout()
                {

                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 1000
                };

                StackLayout outerLayout = new StackLayout();

                // These bindings resolve against the cell's BindingContext, which a ListView sets
                // to each row's item, so the item needs a property named msg.
                description.SetBinding(Label.TextProperty, new Binding("msg"));
               messageLabel.SetBinding(Label.TextProperty, new Binding("msg"));
                empty.SetBinding(Label.TextProperty, new Binding("msg"));

                innerLayout.Children.Add(description);
                outerLayout.Children.Add(innerLayout);

                // Only the description label is inside innerLayout, so it is the one label the
                // cell displays.
                this.View = innerLayout; //viewcell.view is where we set the stacklayout as the parent child container
            }
        }

            public TeacherKnowledgePost()
        {
        }
    }
}
