/*
 * Shows a yellow bar down the left edge and a "change" button whose top-left corner sits at the
 * page centre. Each click swaps the bar's bounds constraint between widths of 80 and 120 and
 * forces a relayout, with moreWidth choosing the width and being flipped after each click.
 */
using System;
using Xamarin.Forms;

namespace SelleBex
{
    public class Attendance : ContentPage
    {
        RelativeLayout relativeLayout;
        BoxView view;
        bool moreWidth=false;

        public Attendance(string _mobileNo, int _school_id, int _studentId)
        {
            view = new BoxView
                {
                    BackgroundColor = Color.Yellow,
                };

            var button = new Button
            {
                Text = "change",
                TextColor = Color.Black,
            };
            button.Clicked += Button_Clicked;

            this.relativeLayout = new RelativeLayout();
            relativeLayout.Children.Add(view,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.Constant(80), // Width-constraint
                Constraint.RelativeToParent((parent) =>
            {
                // The height follows the parent, so the bar always spans the full height of the
                // layout.
                return parent.Height;
            }) // Height-constraint

               );

            // Button how its positon and size is relative to the BoxView
            relativeLayout.Children.Add(button,
                Constraint.RelativeToParent((parent) =>
            {
                // Only x and y are constrained, so the button keeps its own requested size, and
                // its top-left corner, not its centre, lands at the middle of the parent.
                return parent.Width / 2;
            }),
                Constraint.RelativeToParent((parent) =>
            {
                return parent.Height / 2;
            })
               );

            Content = relativeLayout;
        }

        private void Button_Clicked (object sender, EventArgs e)
        {
            var width = 0;
            // The width is chosen before moreWidth flips. The first click gives 80, the same as
            // the starting width, so the bar widens to 120 only on the second click and then
            // alternates.
            if (moreWidth)
            {
                width = 120;

            }
            else
            {
                width = 80;
            }

            // The empty view array declares no dependencies on other views, and the expression
            // reads Content.Height each time layout runs, so the bar's height still tracks the
            // page.
            var boundsConstraint = BoundsConstraint.FromExpression(
                () => new Rectangle(0, 0, width, Content.Height), // Width constraint
                new View[0]
            );

            // Apply the changed width-constraint
            RelativeLayout.SetBoundsConstraint(view, boundsConstraint);

            // Update the layout.
            relativeLayout.ForceLayout();
            moreWidth = !moreWidth;

        }
    }
}
