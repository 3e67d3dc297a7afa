/*
 * An empty UserControl subclass with no members of its own.
 */
namespace CalviVel.Views.Main
{
    using System.Windows.Controls;

    public class MainView2 : UserControl
    {
    }
}
