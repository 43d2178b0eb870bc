/*
 * Exercises two shared UI controls on a shown form. The test expects the main form's views area to
 * keep exactly one view visible at a time, while every view it has shown stays its child. It
 * expects the labelled text box to raise TextChanged with its inner simple text box as sender, and
 * AddButton to add a given button definition only once.
 */
using System.Linq;
using System.Windows.Forms;
using OCL_UI;
using Xunit;

namespace Tests.OclUi
{
    public class OclUiTests
    {
        /// <summary>
        /// An IOdlView control with no members of its own, which is all the views area needs in
        /// order to take it.
        /// </summary>
        private class View : UserControl, IOdlView
        {
        }

        [Fact]
        public void ViewsAreaShowsOnlyTheLastShownView()
        {
            using (var form = new OdlMainForm())
            {
                var review = new View();
                var finalize = new View();
                // The form must be shown first, because Control.Visible reads false for any
                // control whose parent chain is not shown, and the Visible asserts below would
                // fail.
                form.Show();

                form.ViewsArea.Show(review);
                form.ViewsArea.Show(finalize);
                Assert.False(review.Visible);
                Assert.True(finalize.Visible);
                // A hidden view stays a child of the area, so it can be shown again below.
                Assert.Same(form.ViewsArea, review.Parent);

                form.ViewsArea.Show(review);
                Assert.True(review.Visible);
                Assert.False(finalize.Visible);

                form.ViewsArea.HideView();
                Assert.False(review.Visible);
            }
        }

        [Fact]
        public void TextBoxReportsItsInnerTextBoxAsSenderAndAddsButtonsOnce()
        {
            var box = new OdlTextBox { Label = "Save to" };
            object sender = null;
            // The handler keeps the sender so the test can check which control raised the event.
            box.TextChanged += (s, e) => sender = s;
            box.Text = "/tmp/out.tif";

            var inner = Assert.IsType<OdlTextBoxSimple>(sender);
            Assert.Same(box, inner.Parent);
            Assert.Equal("/tmp/out.tif", inner.Text);

            object clicked = null;
            var browse = new OdlButtonDefinition { Button_Click = (s, e) => clicked = s };
            // Adding the same definition twice is expected to leave one OdlButton. Clicking it
            // should reach Button_Click with that button as sender.
            box.AddButton(browse, true);
            box.AddButton(browse, true);
            var button = Assert.Single(box.Controls.OfType<OdlButton>());
            button.PerformClick();
            Assert.Same(button, clicked);
        }
    }
}
