/*
 * Numbers the per-file deletion states: Waiting through Cancel are 0–3, NotFound through Failed
 * are 10–12, and Unknown is 255.
 */
namespace GarneTo.FileShredderGadget
{
    public enum DelFileState
    {
        Waiting,
        Deleting,
        Completed,
        Cancel,

        NotFound = 10,
        AccessDenied,
        Failed,

        Unknown = 0xff,
    };
}
