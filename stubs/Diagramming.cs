// Stand-in for the diagram library, written from MainPage's calls. With no renderer, shapes,
// brushes, routing and anchors do nothing, and Print writes the page to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.Diagramming.Silverlight
{
    /// <summary>
    /// A diagram model kept in plain lists with no drawing. Press turns a press and release at one
    /// point into a click on the last-added node containing it, or on empty ground. A left drag
    /// from empty ground becomes a new ShapeNode spanning both points. A click sets the one-node
    /// selection that copy and cut read. The clipboard is static, so every Diagram shares it, and
    /// it holds shallow copies that paste copies again and shifts by the given offsets.
    /// </summary>
    public class Diagram : Control
    {
        static List<DiagramNode> clipboard = new List<DiagramNode>();
        List<DiagramNode> selection = new List<DiagramNode>();

        public Diagram() { Factory = new Factory(this); }

        public Shape DefaultShape { get; set; }
        public bool ShowGrid { get; set; }
        public Brush ShapeBrush { get; set; }
        public List<DiagramNode> Nodes { get; } = new List<DiagramNode>();
        public List<DiagramLink> Links { get; } = new List<DiagramLink>();
        public object LinkRouter { get; set; } = new QuickRouter();
        public RoutingOptions RoutingOptions { get; } = new RoutingOptions();
        public Factory Factory { get; }

        public event EventHandler<NodeEventArgs> NodeCreated;
        public event EventHandler<DiagramEventArgs> Clicked;
        public event EventHandler<NodeEventArgs> NodeClicked;
#pragma warning disable CS0067 // no node here has an expand button to click
        public event EventHandler<NodeEventArgs> ExpandButtonClicked;

        // A press and release at one point clicks; a left drag from empty ground draws a node.
        internal override void Press(bool right, Point down, Point up)
        {
            base.Press(right, down, up);
            DiagramNode node = Nodes.LastOrDefault(n => n.Bounds.Contains(down));
            MouseButton button = right ? MouseButton.Right : MouseButton.Left;
            if (down.Equals(up))
            {
                selection = node == null ? new List<DiagramNode>() : new List<DiagramNode> { node };
                if (node != null)
                    NodeClicked?.Invoke(this, new NodeEventArgs { Node = node, MousePosition = down, MouseButton = button });
                else
                    Clicked?.Invoke(this, new DiagramEventArgs { MousePosition = down, MouseButton = button });
            }
            else if (!right && node == null)
            {
                var created = new ShapeNode(this);
                created.Bounds = new Rect(Math.Min(down.X, up.X), Math.Min(down.Y, up.Y), Math.Abs(up.X - down.X), Math.Abs(up.Y - down.Y));
                Nodes.Add(created);
                NodeCreated?.Invoke(this, new NodeEventArgs { Node = created });
            }
        }

        public bool CopyToClipboard()
        {
            clipboard = selection.Select(n => n.Copy()).ToList();
            return clipboard.Count > 0;
        }

        public bool CutToClipboard()
        {
            if (!CopyToClipboard())
                return false;
            Nodes.RemoveAll(selection.Contains);
            Links.RemoveAll(l => selection.Contains(l.Origin) || selection.Contains(l.Destination));
            selection.Clear();
            return true;
        }

        public bool PasteFromClipboard(double offsetX, double offsetY)
        {
            selection = clipboard.Select(n => n.Copy()).ToList();
            foreach (DiagramNode n in selection)
                n.Bounds = new Rect(n.Bounds.X + offsetX, n.Bounds.Y + offsetY, n.Bounds.Width, n.Bounds.Height);
            Nodes.AddRange(selection);
            return selection.Count > 0;
        }

        public void Print()
        {
            Console.WriteLine(Nodes.Count + " nodes, " + Links.Count + " links");
            foreach (DiagramNode n in Nodes)
                Console.WriteLine("node " + n.Bounds + " " + n);
            foreach (DiagramLink l in Links)
                Console.WriteLine("link " + l.Origin + " -> " + l.Destination);
        }
    }

    public class Factory
    {
        readonly Diagram diagram;

        internal Factory(Diagram diagram) { this.diagram = diagram; }

        public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
        {
            var link = new DiagramLink(diagram, origin, destination);
            diagram.Links.Add(link);
            return link;
        }
    }

    public class DiagramNode
    {
        public Rect Bounds { get; set; }
        public NodeConstraints Constraints;

        internal DiagramNode Copy() => (DiagramNode)MemberwiseClone();
    }

    public struct NodeConstraints
    {
        public bool DisableMirroring;
    }

    public class ShapeNode : DiagramNode
    {
        public ShapeNode(Diagram diagram) { Shape = diagram.DefaultShape; }

        public Shape Shape { get; set; }
        public string Text { get; set; }
        public override string ToString() => Text;
    }

    public class ControlNode : DiagramNode
    {
        readonly UIElement control;

        public ControlNode(Diagram diagram, UIElement control) { this.control = control; }

        public override string ToString() => control.ToString();
    }

    public class DiagramLink
    {
        public DiagramLink(Diagram diagram, DiagramNode origin, DiagramNode destination)
        {
            Origin = origin;
            Destination = destination;
        }

        public DiagramNode Origin { get; set; }
        public DiagramNode Destination { get; set; }
    }

    public class DiagramEventArgs : EventArgs
    {
        public Point MousePosition { get; set; }
        public MouseButton MouseButton { get; set; }
    }

    public class NodeEventArgs : DiagramEventArgs
    {
        public DiagramNode Node { get; set; }
    }

    public enum MouseButton { Left, Right }

    public class Shape { }

    public static class Shapes
    {
        public static readonly Shape Rectangle = new Shape(), Ellipse = new Shape(), Decision = new Shape();
    }

    public class QuickRouter
    {
        public double UBendMaxLen { get; set; }
    }

    public class RoutingOptions
    {
        public Anchoring Anchoring { get; set; }
    }

    public enum Anchoring { Resize }

    public class AnchorPattern
    {
        public AnchorPattern(params AnchorPoint[] points) { }
    }

    public class AnchorPoint
    {
        public AnchorPoint(double x, double y, bool allowIncoming, bool allowOutgoing, MarkStyle markStyle = default, Brush brush = null) { }
    }

    public enum MarkStyle { LineBendOrthogonal, LineBendDiagonal, LineBendOrthogonalBidirectional }

    public static class Brushes
    {
        public static readonly Brush Black = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
    }
}
