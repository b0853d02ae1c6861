/*
 * Builds a small sample flowchart in the constructor, with six shape nodes and one link between
 * the two decision nodes, then responds to page events. Copy and paste share the dx and dy fields:
 * copy resets them, and each paste raises them before pasting, so repeated pastes land at growing
 * offsets. Printing does not print the live diagram. It builds a second diagram of bordered text
 * controls that mirrors the nodes and links, and prints that. The other handlers show mouse
 * details, switch the cursor for a while, or change new nodes' constraints.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MindFusion.Diagramming.Silverlight;
using System.Windows;
using System.Windows.Threading;
namespace ApiTesterSL4
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();

            SolidColorBrush redBrush = new SolidColorBrush(Color.FromArgb(200, 255, 0, 0));
            SolidColorBrush greenBrush = new SolidColorBrush(Color.FromArgb(200, 0, 255, 0));
            SolidColorBrush blueBrush = new SolidColorBrush(Color.FromArgb(200, 0, 0, 255));

            diagram.DefaultShape = Shapes.Rectangle;
            diagram.ShowGrid = false;

            diagram.ShapeBrush = new SolidColorBrush(Color.FromArgb(205, 173, 255, 50));

            // Four points sit at the middle of each side, using coordinates on a 0 to 100 scale,
            // with both flags set on every point.
            apat1 = new AnchorPattern(
                new AnchorPoint(50, 0, true, true),
                new AnchorPoint(100, 50, true, true),
                new AnchorPoint(50, 100, true, true),
                new AnchorPoint(0, 50, true, true));

            // The three top points and the three bottom points have their two flags reversed and
            // use different mark styles. Only the top three get their own brush, and the
            // left-middle point has both flags set.
            apat2 = new AnchorPattern(
                new AnchorPoint(10, 0, true, false, MarkStyle.LineBendOrthogonal, greenBrush),
                new AnchorPoint(50, 0, true, false, MarkStyle.LineBendOrthogonal, blueBrush),
                new AnchorPoint(90, 0, true, false, MarkStyle.LineBendOrthogonal, redBrush),
                new AnchorPoint(10, 100, false, true, MarkStyle.LineBendDiagonal),
                new AnchorPoint(50, 100, false, true, MarkStyle.LineBendDiagonal),
                new AnchorPoint(90, 100, false, true, MarkStyle.LineBendDiagonal),
                new AnchorPoint(0, 50, true, true, MarkStyle.LineBendOrthogonalBidirectional));

            #region Diagram
            ShapeNode sp1 = new ShapeNode(diagram);
            sp1.Bounds = new Rect(38.4, 26.88, 96, 69.12);
            sp1.Shape = Shapes.Ellipse;
            sp1.Text = "Start";diagram.Nodes.Add(sp1);

            ShapeNode sp2 = new ShapeNode(diagram);
            sp2.Bounds = new Rect(76.8, 288, 96, 69.12);
            sp2.Text = "node 1";diagram.Nodes.Add(sp2);

            ShapeNode sp3 = new ShapeNode(diagram);
            sp3.Bounds = new Rect(268.8, 268.8, 96, 69.12);
            sp3.Text = "node 2"; diagram.Nodes.Add(sp3);

            ShapeNode sp4 = new ShapeNode(diagram);
            sp4.Bounds = new Rect(307.2, 384, 96, 69.12);
            sp4.Shape = Shapes.Ellipse;
            sp4.Text = "End";diagram.Nodes.Add(sp4);

            ShapeNode sp5 = new ShapeNode(diagram);
            sp5.Bounds = new Rect(76.8, 134.4, 115.2, 76.8);
            sp5.Shape = Shapes.Decision;
            sp5.Text = "check 1"; diagram.Nodes.Add(sp5);

            ShapeNode sp6 = new ShapeNode(diagram);
            sp6.Bounds = new Rect(268.8, 115.2, 115.2, 76.8);
            sp6.Shape = Shapes.Decision;
            sp6.Text = "check 2"; diagram.Nodes.Add(sp6);

            DiagramLink l4 = new DiagramLink(diagram, sp5, sp6);
            diagram.Links.Add(l4);

            // The `as` cast yields null when the router is not a QuickRouter, and in that case the
            // U-bend setting is skipped.
            QuickRouter qr = diagram.LinkRouter as QuickRouter;
            if (qr != null)
                qr.UBendMaxLen = 10;

            diagram.RoutingOptions.Anchoring = Anchoring.Resize;

            #endregion

        }

        /// <summary>
        /// This is the offset for the next paste. It is shared between OnCopy and OnPaste.
        /// </summary>
        double dx = 10;
        double dy = 10;

        AnchorPattern apat1;

        AnchorPattern apat2;

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            Diagram myDiag = new Diagram();

            // The loop casts each node to ShapeNode, so every node in the diagram must be a
            // ShapeNode.
            foreach (ShapeNode n in diagram.Nodes)
            {
                Border b = new Border();
                b.BorderBrush = Brushes.Black;
                b.BorderThickness = new Thickness(1);
                TextBlock tb = new TextBlock();
                tb.Text = n.Text;
                b.Child = tb;
                // Copies are added in the same order as the source nodes, so index i in myDiag
                // matches index i in diagram.
                ControlNode cn = new ControlNode(myDiag, b);
                // Each copy takes the bounds of its source node, so the printed layout matches the
                // screen.
                cn.Bounds = n.Bounds;
                myDiag.Nodes.Add(cn);
            }

            foreach (DiagramLink l in diagram.Links)
            {
                // The link ends are found by position in the source collection and mapped to the
                // copy at the same index. This only works because of the order kept in the loop
                // above.
                int iO = diagram.Nodes.IndexOf(l.Origin);
                int iD = diagram.Nodes.IndexOf(l.Destination);
                myDiag.Factory.CreateDiagramLink(myDiag.Nodes[iO], myDiag.Nodes[iD]);
            }

            myDiag.Print();
        }

        private void OnCopy(object sender, RoutedEventArgs e)
        {
            // Copying restarts the offset. The first paste after a copy therefore lands at 20,20,
            // the next at 30,30, and so on.
            dx = 10;
            dy = 10;

            diagram.CopyToClipboard();
        }

        private void OnPaste(object sender, RoutedEventArgs e)
        {
            dx += 10;
            dy += 10;

            diagram.PasteFromClipboard(dx, dy);
        }

        /// <summary>
        /// Cutting leaves dx and dy unchanged, so a paste after a cut continues from the last
        /// offset.
        /// </summary>
        private void OnCut(object sender, RoutedEventArgs e)
        {
            diagram.CutToClipboard();
        }

        private void OnExpandButtonClicked(object sender, NodeEventArgs e)
        {
        }

        private void OnProgress(object sender, RoutedEventArgs e)
        {
            // A timer resets the cursor after three seconds, so the page keeps answering meanwhile.
            this.Cursor = Cursors.Wait;

            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                this.Cursor = Cursors.Arrow;
            };
            timer.Start();
        }

        private void OnNodeCreated(object sender, NodeEventArgs e)
        {
            // Mirroring is turned off on each node as it is created.
            e.Node.Constraints.DisableMirroring = true;
        }

        private void OnClicked(object sender, DiagramEventArgs e)
        {
            // The message shows the click position and which mouse button was used.
            MessageBox.Show(e.MousePosition + " / " + e.MouseButton);
        }

        private void OnNodeClicked(object sender, NodeEventArgs e)
        {
            MessageBox.Show(e.MousePosition + " / " + e.MouseButton);
        }

        private void OnRightMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("s");
        }
    }
}
