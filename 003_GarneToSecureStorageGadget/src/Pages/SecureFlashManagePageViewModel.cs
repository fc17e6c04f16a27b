/*
 * Manage page view model with no state or behaviour.
 */
namespace GarneTo.SecureStorageGadget.Pages
{
    class SecureFlashManagePageViewModel
    {
        public SecureFlashManagePageViewModel()
        {
        }
    }
}
