namespace ApiTesterSL4
{
    public partial class App : System.Windows.Application
    {
        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/ApiTesterSL4;component/App.xaml", System.UriKind.Relative));
        }
    }
}
