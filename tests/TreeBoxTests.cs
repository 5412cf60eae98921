/*
 * Drives the TreeBox demo form with mouse, wheel and key events, checking layout, hover, pointing,
 * expanding, keyboard moves of subtrees, the context menu, dragging nodes and scrolling. The demo
 * starts with a random tree, so most tests replace it through SetTree with a shape string, and
 * Shape writes the node list back in the same form for comparison. Node bounds are in data
 * coordinates, so Middle subtracts the view's Y to give client points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Galdetec.TreeBox;
using Xunit;

namespace Galdetec.Tests
{
    public class TreeBoxTests : IDisposable
    {
        readonly Form1 form;
        readonly UcTreeCanvas canvas;

        /// <summary>Starts the demo Form1; the runner's folder is not the exe's, so the icons are pointed at the test output.</summary>
        public TreeBoxTests()
        {
            // The random tree can come out empty, so forms are built and disposed until one has a
            // node, which lets T1 read the first node.
            while (true)
            {
                form = new Form1();
                canvas = (UcTreeCanvas)form.Controls[0];
                if (0 < canvas.Treebox2.Nodes.Count) break;
                form.Dispose();
            }
            canvas.Treebox2.ListiconFolder = Path.Combine(TestSupport.OutputFolder, "img-listicon");
            TestSupport.Show(form);
        }

        public void Dispose()
        {
            form.Dispose();
        }

        SprTreeboxImpl Tree { get { return canvas.Treebox2; } }

        /// <summary>Replaces the random tree: "A1 B2 C3" gives nodes A, B, C at depths 1, 2, 3.</summary>
        void SetTree(string shape)
        {
            // Nodes are added in the order given; each gets icon 0.png, its first letter as text
            // and the digits after it as depth, so B12 means B at depth 12, while a piece with no
            // letter, such as 1, makes int.Parse fail.
            Tree.Nodes.Clear();
            foreach (string s in shape.Split(' '))
            {
                TreeNode3Impl tn = new TreeNode3Impl();
                tn.Text = s.Substring(0, 1);
                tn.ListiconPng = "0.png";
                tn.SetTree(int.Parse(s.Substring(1)));
                Tree.Nodes.Add(tn);
            }
            canvas.RefreshCoordinate();
        }

        string Shape()
        {
            // Each node is written as its text followed by its depth, so a node with empty text
            // shows as its depth alone, as the added nodes in T6 and T7 do.
            return string.Join(" ", Tree.Nodes.Select(n => n.Text + n.Tree));
        }

        TreeNode3Impl Node(string text)
        {
            return Tree.Nodes.First(n => n.Text == text);
        }

        static Point Middle(Rectangle r, int viewY)
        {
            // Gives the middle of a data rectangle moved up by the scroll offset; tests on a
            // short, unscrolled tree pass 0.
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2 - viewY);
        }

        void Raise(string method, EventArgs e) { TestSupport.Raise(canvas, method, e); }

        void Move(Point p) { Raise("OnMouseMove", TestSupport.Mouse(MouseButtons.None, p.X, p.Y)); }
        void Down(Point p, MouseButtons b = MouseButtons.Left) { Raise("OnMouseDown", TestSupport.Mouse(b, p.X, p.Y)); }
        void Up(Point p) { Raise("OnMouseUp", TestSupport.Mouse(MouseButtons.Left, p.X, p.Y)); }
        void Click(Point p, MouseButtons b = MouseButtons.Left) { Move(p); Down(p, b); Up(p); }
        void Key(Keys keys) { Raise("OnPreviewKeyDown", new PreviewKeyDownEventArgs(keys)); }
        void ClickTitle(string text) { Click(Middle(Node(text).TitleBounds, Tree.Scrollpane.ViewBounds.Y)); }

        [Fact]
        public void T1_StartShowsRandomTreeWithTopLevelRowsLaidOut()
        {
            Assert.InRange(Tree.Nodes.Count, 1, 99);
            Assert.Equal(18, Tree.ImageList2.ImageMap.Count);
            Assert.Equal(1, Tree.Nodes[0].Tree);
            foreach (TreeNode3Impl top in Tree.Nodes.Where(n => 1 == n.Tree))
            {
                Assert.False(top.IsHiddenUnexpanded);
                Assert.Equal(16, top.IconBounds.Width);
                Assert.True(top.TitleBounds.Width > 0);
                // The title starts exactly where the 16-pixel icon ends.
                Assert.Equal(top.IconBounds.Right, top.TitleBounds.X);
            }
            // rows are stacked without gaps, and the canvas fills the client area
            int y = 0;
            // Rows are visited in display order, and each row's Y must equal the sum of the
            // heights above it; for example, rows 20 pixels high give 0, 20, 40.
            Tree.ForEachAppear((TreeNode3Impl tn, ref bool isBreak) => { Assert.Equal(y, tn.DataBounds.Y); y += tn.DataBounds.Height; });
            Assert.Equal(form.ClientSize, canvas.Size);
        }

        [Fact]
        public void T2_ResizeFillsClientAreaAndLaysRowsOutAgain()
        {
            form.ClientSize = new Size(300, 200);
            Application.DoEvents();
            Assert.Equal(new Size(300, 200), canvas.Size);
            // Each row is as wide as the client width less the scrollbar's Bold value.
            Assert.All(Tree.Nodes, n => Assert.Equal(300 - Tree.Scrollpane.VScrollbar.Bold, n.DataBounds.Width));
        }

        [Fact]
        public void T3_HoverMarksTheRowUnderTheMouse()
        {
            SetTree("A1 B2 C1");
            Move(Middle(Node("B").TitleBounds, 0));
            Assert.Equal(ListitemPart.TitleSide, Node("B").MousePointed);
            Assert.Equal(ListitemPart.None, Node("A").MousePointed);
            Move(Middle(Node("A").IconBounds, 0));
            Assert.Equal(ListitemPart.IconSide, Node("A").MousePointed);
            Assert.Equal(ListitemPart.None, Node("B").MousePointed);
        }

        [Fact]
        public void T4_ClickPointsTheRowAndTheIconSideTogglesIt()
        {
            SetTree("A1 B2 C1");
            ClickTitle("C");
            Assert.Same(Node("C"), Tree.KeyboardPointedNode);
            // The middle of A's expander box toggles A: the click points the keyboard at A and
            // hides its child B, so C moves up to sit right under A.
            Point box = Middle(Node("A").ExpandedBounds, 0);
            Click(box);
            Assert.Same(Node("A"), Tree.KeyboardPointedNode);
            Assert.True(Node("B").IsHiddenUnexpanded);
            Assert.Equal(Node("A").DataBounds.Bottom, Node("C").DataBounds.Y);
            Click(box);
            Assert.False(Node("B").IsHiddenUnexpanded);
        }

        [Fact]
        public void T5_ArrowKeysMoveThePointerAndReturnHighlights()
        {
            SetTree("A1 B2 C3 D1");
            canvas.Focus();
            Assert.True(canvas.Focused);
            Tree.Collapse(Node("A"));
            Key(Keys.Down);                       // from the first node; B and C are hidden
            Assert.Same(Node("D"), Tree.KeyboardPointedNode);
            Key(Keys.Up);
            Assert.Same(Node("A"), Tree.KeyboardPointedNode);
            Key(Keys.Right);                      // expands A one level
            Assert.Same(Node("B"), Tree.KeyboardPointedNode);
            Assert.False(Node("B").IsHiddenUnexpanded);
            Assert.True(Node("C").IsHiddenUnexpanded);
            Key(Keys.Left);
            Assert.Same(Node("A"), Tree.KeyboardPointedNode);
            Key(Keys.Return);
            Assert.True(Node("A").IsHighlight);
        }

        [Fact]
        public void T6_CtrlKeysMoveSubtreesAndAddSibling()
        {
            SetTree("A1 B2 C3 D1 E2");
            canvas.Focus();
            ClickTitle("C");
            // Ctrl+Left lifts C from depth 3 to 2, making it B's sibling; Ctrl+Up swaps it with B,
            // Ctrl+Down swaps it back, and Ctrl+Right sinks it to depth 3 again.
            Key(Keys.Control | Keys.Left);
            Assert.Equal("A1 B2 C2 D1 E2", Shape());
            Key(Keys.Control | Keys.Up);
            Assert.Equal("A1 C2 B2 D1 E2", Shape());
            Key(Keys.Control | Keys.Down);
            Assert.Equal("A1 B2 C2 D1 E2", Shape());
            Key(Keys.Control | Keys.Right);
            Assert.Equal("A1 B2 C3 D1 E2", Shape());
            ClickTitle("A");
            Key(Keys.Control | Keys.Down);        // A's subtree swaps with D's
            Assert.Equal("D1 E2 A1 B2 C3", Shape());
            // Ctrl+N adds a node with empty text at depth 1 after A's subtree, which comes last,
            // then points the keyboard at it and shows it.
            Key(Keys.Control | Keys.N);
            Assert.Equal("D1 E2 A1 B2 C3 1", Shape());
            Assert.Same(Tree.Nodes[5], Tree.KeyboardPointedNode);
            Assert.False(Tree.Nodes[5].IsHiddenUnexpanded);

            SetTree("A1 B2 C3 D1");
            Tree.InsertChild(Node("A"), 1, new TreeNode3Impl { Text = "N" });   // after the first child's subtree
            Assert.Equal("A1 B2 C3 N2 D1", Shape());
            Assert.False(Tree.Remove(new TreeNode3Impl(), canvas, true, out TreeNode3Impl next));
        }

        [Fact]
        public void T7_ContextMenuItemRunsOnAClickAnywhereInItsRow()
        {
            SetTree("A1 B2 C1");
            ClickTitle("A");
            // Each right click at (5,5) opens a new context menu for the pointed node A.
            Click(new Point(5, 5), MouseButtons.Right);
            SprContextmenu2Impl menu = canvas.Contextmenu2;
            Assert.NotNull(menu);
            CmItemImpl addChild = menu.Items.OfType<CmItemImpl>().First(i => i.Text == "ノードの追加（子）");
            // Each item spans the whole menu width, so a click 2 pixels inside the right edge of
            // its row still hits it.
            Assert.Equal(menu.Bounds.Width, addChild.Bounds.Width);
            Click(new Point(addChild.Bounds.Right - 2, addChild.Bounds.Y + 8));
            Assert.Null(canvas.Contextmenu2);
            // Adding a child to A inserts an unnamed depth-2 node after A's subtree, before C, and
            // closes the menu.
            Assert.Equal("A1 B2 2 C1", Shape());

            Click(new Point(5, 5), MouseButtons.Right);
            CmItemImpl collapseAll = canvas.Contextmenu2.Items.OfType<CmItemImpl>().First(i => i.Text == "全て閉じる");
            Click(new Point(collapseAll.Bounds.Right - 2, collapseAll.Bounds.Y + 8));
            Assert.True(Node("B").IsHiddenUnexpanded);
            Assert.True(Node("A").IsHighlight);

            // the third menu: a right click on an item runs it once, not once per menu opened
            Click(new Point(5, 5), MouseButtons.Right);
            addChild = canvas.Contextmenu2.Items.OfType<CmItemImpl>().First(i => i.Text == "ノードの追加（子）");
            Click(new Point(addChild.Bounds.X + 8, addChild.Bounds.Y + 8), MouseButtons.Right);
            Assert.Equal("A1 B2 2 2 C1", Shape());
        }

        [Fact]
        public void T8_HoldingALeafThenDroppingItOnAnotherRowMovesIt()
        {
            SetTree("A1 B2 C1 D1");
            Point from = Middle(Node("B").TitleBounds, 0);
            Move(from);
            Down(from);
            // A held row becomes draggable only after a delay, so the real cursor is put over the
            // row, the test sleeps, then pumps messages up to 20 times, 20 ms apart, until the
            // cursor reports Yes.
            Cursor.Position = canvas.PointToScreen(from);
            Thread.Sleep(250);
            for (int i = 0; i < 20 && KpCursorImpl.eIsNodeDragable.Yes != Tree.KpCursor.IsNodeDragable; i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
            }
            Assert.Equal(KpCursorImpl.eIsNodeDragable.Yes, Tree.KpCursor.IsNodeDragable);
            Move(new Point(from.X, from.Y + 1));       // over the dragged row itself: no drop bar
            Assert.Equal(Point.Empty, Tree.InsertbarLoc);
            Rectangle d = Node("D").DataBounds;
            // A point 2 pixels above D's bottom is in D's lower half, so B is dropped after D.
            Point lower = new Point(from.X, d.Bottom - 2);
            Move(lower);
            Assert.NotEqual(Point.Empty, Tree.InsertbarLoc);
            Up(lower);
            Assert.Equal("A1 C1 D1 B1", Shape());
            // a plain click on the moved node right after does not drop it again
            Click(Middle(Node("B").TitleBounds, 0));
            Assert.Equal("A1 C1 D1 B1", Shape());
        }

        [Fact]
        public void T9_WheelAndScrollBarMoveTheView()
        {
            SetTree("A1 B1");
            // A delta of -600, five notches down, on a two-row tree leaves the view's Y at minus
            // the cursor's Bold value instead of scrolling past the rows.
            Raise("OnMouseWheel", TestSupport.Mouse(MouseButtons.None, 10, 10, -120 * 5));
            Assert.Equal(-Tree.KpCursor.Bold, Tree.Scrollpane.ViewBounds.Y);   // a short tree does not scroll away

            SetTree(string.Join(" ", Enumerable.Range(0, 150).Select(i => (char)('A' + i % 26) + "1")));
            var bar = Tree.Scrollpane.VScrollbar;
            Click(Middle(Tree.Nodes[0].TitleBounds, 0));   // a pointed row does not pull the arrows back
            Point down = Middle(bar.DownBtnBounds, 0);
            int afterArrow = 0;
            // Each press and release on the down arrow must scroll further than the one before;
            // one press on the up arrow then moves back without reaching the top.
            for (int i = 0; i < 3; i++)
            {
                Down(down); Up(down);
                Assert.True(Tree.Scrollpane.ViewBounds.Y > afterArrow);
                afterArrow = Tree.Scrollpane.ViewBounds.Y;
            }
            Point up = Middle(bar.UpBtnBounds, 0);
            Down(up); Up(up);
            Assert.InRange(Tree.Scrollpane.ViewBounds.Y, 1, afterArrow - 1);
            afterArrow = Tree.Scrollpane.ViewBounds.Y;

            // A point 2 pixels above the down arrow is on the track, and a click there pages down
            // by exactly one view height.
            Point track = new Point(down.X, bar.DownBtnBounds.Y - 2);
            Down(track); Up(track);
            Assert.Equal(afterArrow + Tree.Scrollpane.ViewBounds.Height, Tree.Scrollpane.ViewBounds.Y);

            Point slider = Middle(bar.SliderboxBounds, 0);
            Down(slider);
            // The slider is dragged to 50 pixels above the up arrow's bottom, past the top of the
            // track, and the view stops at 0.
            Raise("OnMouseMove", TestSupport.Mouse(MouseButtons.Left, slider.X, bar.UpBtnBounds.Bottom - 50));
            Up(slider);
            Assert.Equal(0, Tree.Scrollpane.ViewBounds.Y);
            Assert.Equal(Tree.Nodes[0].DataBounds.Y + Tree.Nodes[0].DataBounds.Height / 2, Tree.Nodes[0].TreelineDestination.Y);
        }
    }
}
