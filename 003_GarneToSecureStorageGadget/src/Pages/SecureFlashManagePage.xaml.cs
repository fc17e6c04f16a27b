namespace GarneTo.SecureStorageGadget.Pages
{
    /// <summary>
    ///     An empty page that can be used on its own or navigated to within a Frame.
    /// </summary>
    public sealed partial class SecureFlashManagePage
    {
        public SecureFlashManagePage()
        {
            InitializeComponent();
        }
    }
}
