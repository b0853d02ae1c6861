/*
 * Drives a fresh App through Plugin.Run with scripted input lines. It checks the page from what it
 * writes to standard output and standard error, and from the diagram left on the root MainPage.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ApiTesterSL4;
using MindFusion.Diagramming.Silverlight;
using Xunit;

// One class, so that no two tests swap standard output at once.
public class PageTests
{
    /// <summary>
    /// Points Console.Out at a new StringWriter and leaves it there, so each call returns only its
    /// own output, gathered until input ends and the remaining timers have fired.
    /// </summary>
    static string Run(App app, params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Plugin.Run(app, new StringReader(string.Join("\n", lines)));
        return output.ToString();
    }

    static Diagram DiagramOf(App app) => (Diagram)((MainPage)app.RootVisual).FindName("diagram");

    [Fact]
    public void StartBuildsTheSampleChart()
    {
        var app = new App();
        Run(app);
        Assert.Equal(6, DiagramOf(app).Nodes.Count);
        DiagramLink link = Assert.Single(DiagramOf(app).Links);
        Assert.Equal("check 1 check 2", link.Origin + " " + link.Destination);
    }

    [Fact]
    public void LeftClicksShowPosition()
    {
        Assert.Equal("5,5 / Left\n100,300 / Left\n", Run(new App(), "left diagram 5 5", "left diagram 100 300"));
    }

    [Fact]
    public void RightButtonShowsDownThenClick()
    {
        // Diagram.Press calls the base press first, so the right-button-down handler writes before
        // the click handler.
        Assert.Equal("s\n5,5 / Right\n", Run(new App(), "right diagram 5 5"));
    }

    [Fact]
    public void ProgressShowsWaitCursorWhileThePageAnswers()
    {
        var app = new App();
        Cursor atClick = null;
        app.Startup += (s, e) => DiagramOf(app).Clicked += (s2, e2) => atClick = ((MainPage)app.RootVisual).Cursor;
        var watch = Stopwatch.StartNew();
        // Run keeps firing timers after the last line, so the elapsed time covers what the
        // progress button started.
        Run(app, "left btnProgress", "left diagram 5 5");
        Assert.Same(Cursors.Wait, atClick);
        Assert.True(watch.ElapsedMilliseconds >= 3000);
        Assert.Same(Cursors.Arrow, ((MainPage)app.RootVisual).Cursor);
    }

    [Fact]
    public void PrintShowsBorderedNodesAndLink()
    {
        string output = Run(new App(), "left btnPrint");
        Assert.StartsWith("6 nodes, 1 links\nnode 38.4,26.88,96,69.12 [Start]\n", output);
        Assert.EndsWith("node 268.8,115.2,115.2,76.8 [check 2]\nlink [check 1] -> [check 2]\n", output);
    }

    [Fact]
    public void CopyPastesFurtherEachTimeAndNothingWhenNoneSelected()
    {
        string output = Run(new App(), "left diagram 300 300", "left btnCopy", "left btnPaste", "left btnPaste", "left btnPrint");
        Assert.Contains("8 nodes, 1 links\n", output);
        Assert.Contains("node 288.8,288.8,96,69.12 [node 2]\nnode 298.8,298.8,96,69.12 [node 2]\n", output);

        // The clipboard is static, so the first run's copies would carry over. Clicking empty
        // ground empties the selection, and the failed copy then replaces the clipboard with an
        // empty list, so paste adds nothing.
        var app = new App();
        Run(app, "left diagram 5 5", "left btnCopy", "left btnPaste");
        Assert.Equal(6, DiagramOf(app).Nodes.Count);
    }

    [Fact]
    public void CutRemovesNodeAndItsLinkAndPasteBringsItBack()
    {
        string output = Run(new App(), "left diagram 100 150", "left btnCut", "left btnPrint", "left btnPaste", "left btnPrint");
        Assert.Contains("5 nodes, 0 links\n", output);
        Assert.EndsWith("node 96.8,154.4,115.2,76.8 [check 1]\n", output);
    }

    [Fact]
    public void DrawingAddsNodeWithMirroringDisabled()
    {
        var app = new App();
        Run(app, "left diagram 500 500 560 540");
        // Index 6 is the node drawn after the six sample nodes. The drag from 500,500 to 560,540
        // takes X and Y from the smaller coordinates and gives a 60 by 40 size.
        DiagramNode node = DiagramOf(app).Nodes[6];
        Assert.Equal("500,500,60,40", node.Bounds.ToString());
        Assert.True(node.Constraints.DisableMirroring);
    }

    [Fact]
    public void HandlerErrorIsReportedToTheBrowserOnOneLine()
    {
        var app = new App();
        app.Startup += (s, e) => DiagramOf(app).Nodes.Add(new ControlNode(DiagramOf(app), new TextBlock()));
        var errors = new StringWriter();
        Console.SetError(errors);
        Assert.Equal("5,5 / Left\n", Run(app, "left btnPrint", "left diagram 5 5"));
        string line = Assert.Single(errors.ToString().TrimEnd().Split('\n'));
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Unable to cast", line);
        Assert.Contains("\\n", line);
    }
}
