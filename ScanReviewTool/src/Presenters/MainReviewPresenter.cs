/*
 * Creates three views once at construction and switches which one the main form shows.
 * SetOdlMainForm must be called first, because ChangeView only logs an error while no form is set.
 * Each switch shows the view, records it as CurrentView, then raises ViewChangeEvent, or logs a
 * warning if nothing is subscribed.
 */
using OCL_Logging;
using OCL_UI;
using OCL_UI.Events;

namespace ScanReviewTool.Presenters
{
    public class MainReviewPresenter
    {
        private OdlMainForm _OdlMainForm;

        public MainReviewPresenter()
        {
            this.ReviewView = new ReviewView();
            FinalizeView = new FinalizeView();
            RedactedOutputDefinitionsView = new RedactedOutputDefinitionsView();
        }

        public event ViewChangeHandler ViewChangeEvent;

        public IOdlView CurrentView { get; private set; }

        public ReviewView ReviewView { get; }

        public FinalizeView FinalizeView { get; }

        public RedactedOutputDefinitionsView RedactedOutputDefinitionsView { get; }

        public void SetOdlMainForm(OdlMainForm OdlMainForm)
        {
            // Once a form is set, later calls are logged and ignored, so the form cannot be
            // replaced.
            if (_OdlMainForm != null)
            {
                Log.Error("MainPresenter already has OdlMainForm set");
                return;
            }

            _OdlMainForm = OdlMainForm;
        }

        public void ChangeView(IOdlView view)
        {
            if (_OdlMainForm == null)
            {
                Log.Error("OdlMainForm hasn't been set");
                return;
            }

            _OdlMainForm.ViewsArea.Show(view);
            // CurrentView is updated only after Show returns, so if Show throws, the previous view
            // stays recorded.
            CurrentView = view;

            if (ViewChangeEvent == null)
            {
                Log.Warning("Nothing is listening for MainPresenter ViewChangeEvent");
                return;
            }

            ViewChangeEventArgs e = new ViewChangeEventArgs(view);

            ViewChangeEvent.Invoke(this, e);
        }
    }
}
