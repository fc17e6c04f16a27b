/*
 * Routed event data that carries one integer selection, set at construction and read-only
 * afterwards.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

public class ButtonClickEventArgs : RoutedEventArgs
{
    private readonly int _selection;
    public int Selection { get { return _selection; } }

    public ButtonClickEventArgs(int selection)
        : base()
    { _selection = selection; }
}
