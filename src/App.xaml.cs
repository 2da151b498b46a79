using System.Windows;

namespace IE
{
    public partial class App : Application
    {
    }
}
