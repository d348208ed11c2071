/*
 * Displays one long fixed paragraph in a large black label, followed by a button titled "Test",
 * stacked vertically as the page content.
 */
using Xamarin.Forms;


namespace SelleBex
{
	public partial class test : ContentPage
	{
		private Entry passEntry;
		private Entry mobileNoEntry;
		private Entry accTypeEntry;
		public test()
		{
			var Layout = new StackLayout();

			string someNewString = string.Empty;

			// The paragraph is assigned as one literal and shown in full; the label wraps it
			// rather than cutting it short.
			someNewString = "From today's featured article Harvey Kurtzman's Jungle Book is a 1959 graphic novel by American cartoonist Harvey Kurtzman. The satirical stories are aimed at an adult audience, in contrast to Kurtzman's earlier work for adolescents in periodicals such as Mad.The social satire in the book's four stories targets Peter Gunn-style private-detective shows, Westerns such as Gunsmoke, capitalist greed in the publishing industry, Freudian pop psychology, and lynch-hungry yokels in the Deep South. Kurtzman had created the satirical Mad in 1952, but left its publisher EC Comics in 1956 after a dispute over financial control. He proposed Jungle Book as an all-original cartoon book to Ballantine Books to replace their successful series of Mad collections, which had moved to another publisher. Ballantine accepted his proposal, albeit with reservations about its commercial viability. Jungle Book was the first mass-market paperback of original comics published in the United States. Though it was not a financial success, it attracted fans and critical acclaim for its brushwork, satirical adult-oriented humor, experimental dialogue balloons, and ";

			// FontSize is set after Font in the initializer, so a size of 20 is what ends up
			// applied.
			var headerL = new Label
			{
				Text = someNewString,
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 20,
				BackgroundColor = Color.Transparent,
				TextColor = Color.Black
			};

		

			var registerBtn = new Button();
			registerBtn.Text = "Test";

			// Children appear top to bottom in the order they are added: the text first, then the
			// button.
			Layout.Children.Add(headerL);
			Layout.Children.Add(registerBtn);
			Content = Layout;
		}
	}
}
