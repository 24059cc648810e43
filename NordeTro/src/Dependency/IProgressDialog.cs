namespace NordeTro.Dependency
{
    /// <summary>
    /// The platform's progress dialog, shown while the app waits for the web service.
    /// </summary>
    public interface IProgressDialog
    {
        void ProgressDialogShow();
        void ProgressDialogHide();
    }
}
