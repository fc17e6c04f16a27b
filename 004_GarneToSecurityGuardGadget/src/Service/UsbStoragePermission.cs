namespace GarneTo.SecurityGuardGadget.Service
{
    /// <summary>
    /// Lock permission options to the USB storage device
    /// </summary>
    public enum UsbStoragePermission
    {
        /// <summary>
        /// Read Only permission for the USB storage device
        /// </summary>
        ReadOnly = 2,

        /// <summary>
        /// Read and Write permissions for the USB storage device
        /// </summary>
        AllowReadWrite = 0,

        /// <summary>
        /// Nether read no write permissions for the USB storage device
        /// </summary>
        DenyReadWrite = 1,

        /// <summary>
        /// Permissions of unknown permitions
        /// </summary>
        Unknown = 255,
    }
}
