using Windows.UI.Xaml.Controls;

namespace GarneTo.Common.Controls
{
    /// <summary>
    /// The button with which a gadget page adds a new item.
    /// </summary>
    public class CreateButton : Button
    {
    }
}
