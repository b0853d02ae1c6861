using System.Windows.Controls;

namespace ApiTesterSL4
{
    public partial class MainPage : UserControl
    {
        internal Grid LayoutRoot;
        internal ScrollViewer scrollViewer;
        internal MindFusion.Diagramming.Silverlight.Diagram diagram;
        internal Button btnPrint;
        internal Button btnCopy;
        internal Button btnPaste;
        internal Button btnCut;
        internal Button btnProgress;
        internal ProgressBar pbar;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/ApiTesterSL4;component/MainPage.xaml", System.UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            scrollViewer = (ScrollViewer)FindName("scrollViewer");
            diagram = (MindFusion.Diagramming.Silverlight.Diagram)FindName("diagram");
            btnPrint = (Button)FindName("btnPrint");
            btnCopy = (Button)FindName("btnCopy");
            btnPaste = (Button)FindName("btnPaste");
            btnCut = (Button)FindName("btnCut");
            btnProgress = (Button)FindName("btnProgress");
            pbar = (ProgressBar)FindName("pbar");
        }
    }
}
