/*
 * A wait-cursor form showing a please-wait label, customised after designer setup.
 */
using RapidRedact;
using OCL_UI;

namespace ScanReviewTool
{
    public partial class WaitForFirstPageForm : OdlForm
    {
        public WaitForFirstPageForm()
        {
            InitializeComponent();

            CustomisationHelper.Customise(this);
        }
    }
}
