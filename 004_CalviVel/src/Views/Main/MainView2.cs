// The main view the VIP join screen goes back to (gaps/004-docs.md G7: MainView2), written from its
// calls: the main region's starting view, empty (the whiteboard and the meeting views fill the main
// region in this program).
namespace CalviVel.Views.Main
{
    using System.Windows.Controls;

    public class MainView2 : UserControl
    {
    }
}
