using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galdetec.TreeBox;
using Xunit;

namespace Galdetec.Tests
{
    public class TreeBoxTests
    {
        /// <summary>Starts the demo Form1; the runner's folder is not the exe's, so the icons are pointed at the test output.</summary>
        static UcTreeCanvas StartDemo(out Form1 form)
        {
            do
            {
                form = new Form1();
                UcTreeCanvas canvas = (UcTreeCanvas)form.Controls[0];
                if (0 < canvas.Treebox2.Nodes.Count) break;
                form.Dispose();
            } while (true);
            UcTreeCanvas c = (UcTreeCanvas)form.Controls[0];
            c.Treebox2.ListiconFolder = Path.Combine(TestSupport.OutputFolder, "img-listicon");
            TestSupport.Show(form);
            return c;
        }

        [Fact]
        public void T1_StartShowsRandomTreeWithTopLevelRowsLaidOut()
        {
            Form1 form;
            UcTreeCanvas canvas = StartDemo(out form);
            using (form)
            {
                SprTreeboxImpl tree = canvas.Treebox2;
                Assert.InRange(tree.Nodes.Count, 1, 99);
                Assert.Equal(18, tree.ImageList2.ImageMap.Count);
                Assert.Equal(1, tree.Nodes[0].Tree);
                foreach (TreeNode3Impl top in tree.Nodes.Where(n => 1 == n.Tree))
                {
                    Assert.False(top.IsHiddenUnexpanded);
                    Assert.Equal(16, top.IconBounds.Width);
                    Assert.True(top.TitleBounds.Width > 0);
                    Assert.Equal(top.IconBounds.Right, top.TitleBounds.X);
                }
                // rows are stacked without gaps, and the canvas fills the client area
                int y = 0;
                tree.ForEachAppear((TreeNode3Impl tn, ref bool isBreak) => { Assert.Equal(y, tn.DataBounds.Y); y += tn.DataBounds.Height; });
                Assert.Equal(form.ClientSize, canvas.Size);
            }
        }
    }
}
