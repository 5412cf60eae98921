/*
 * Shows a canvas holding a tree of nodes, fills it at start-up with random test nodes, and lets
 * the user edit that tree through a right-click menu and by drag and drop. The tree is kept as a
 * flat, ordered node list in which each node's Tree value is its depth, and the drop handler
 * treats the deeper nodes that directly follow a node as its subtree. The canvas's Contextmenu2 is
 * the state shared across handlers: null means no menu is open, a right click builds one, and the
 * forwarding handler registered in the constructor clears it once a click is handled. Resize and
 * Shown both refit the canvas to the client area and recompute the node layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Galdetec.Syntax;

namespace Galdetec.TreeBox
{
    public partial class Form1 : Form
    {
        #region コンストラクタ(仮引数：なし)
        /// <summary>
        /// コンストラクタ(仮引数：なし)　メンバー変数を初期化し、管理イベント等を設定する。(基本、直接、呼び出されてはいけない)
        /// </summary>
        public Form1()
        {
            // Must run first, because every later line reaches the tree through ucTreeCanvas1,
            // which is created here.
            InitializeComponent();

            //2023/06/13 デバッグ中
            Log_ReportsImpl.BDebugmode_Static = true;

            // Points the tree at the list-icon folder under the executable's directory before any
            // nodes are created.
            this.ucTreeCanvas1.Treebox2.ListiconFolder = System.IO.Path.Combine(Application.StartupPath, "img-listicon");
            // ドラッグ＆ドロップされたノードを移動する。
            this.ucTreeCanvas1.Treebox2.Dlgt_DropList.Add(Treebox2_NodeDropped);
            // Forwards canvas mouse-downs to the open menu and closes it once a click is
            // handled. Registered once here; it does nothing while no menu is open.
            ucTreeCanvas1.MouseDown2.Add(
                (object sender2,MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2) =>
                {
                    // A null menu means no menu is open, so the handler returns without doing
                    // anything.
                    if(null!=ucTreeCanvas1.Contextmenu2)
                    {
                        // isHit2 is passed by ref, so if an earlier handler already claimed the
                        // click, the menu is not asked to handle it.
                        if(!isHit2)
                        {
                            ucTreeCanvas1.Contextmenu2.OnMouseDown(sender2, e2, ref isHit2, log_Reports2);
                        }
                        // The menu closes on any handled click, not just on clicks the menu itself
                        // handled.
                        if(isHit2)
                        {
                            ucTreeCanvas1.Contextmenu2 = null;
                            // Repaints so the dropped menu disappears from the canvas at once.
                            ucTreeCanvas1.Refresh();
                        }
                    }
                });
            // Empties the list so the generated nodes are the only content.
            this.ucTreeCanvas1.Treebox2.Nodes.Clear();
            // Next's upper bound is exclusive, so this yields 0 to 99 nodes; with 0, the loop is
            // skipped and the tree stays empty.
            int count=Utility_Testdata.RANDOM.Next(0,100); ;//ノード総数
            // Depth 1 is the top level; the loop never lets level fall below 1.
            int level = 1;//階層番号
            for (int i = 0; i < count; i++)
            {
                // Every visual property is randomized, so each run shows a different mix of fonts,
                // colours and icons.
                TreeNode3Impl node=new TreeNode3Impl();
                node.Text=Utility_Testdata.RandomHiragana();
                node.NodeFont=new Font(Utility_Testdata.RandomFontName(),Utility_Testdata.RandomFontSize(),Utility_Testdata.RandomFontStyle());
                node.ForeColor = Utility_Testdata.RandomColor();
                node.BackColor = Utility_Testdata.RandomColor();
                node.ListiconPng = Utility_Testdata.RandomListiconPng();
                // Stores the current depth on the node; its position in Nodes plus this depth is
                // what defines the tree shape.
                node.SetTree(level);
                this.ucTreeCanvas1.Treebox2.Nodes.Add(node);

                // Returns 0 to 98, so the four branches below cover 39, 20, 20 and 20 of the 99
                // possible values.
                int ltRatio = Utility_Testdata.RANDOM.Next(0, 99);
                // Depth grows by at most one per node, so each node is at most one level deeper
                // than the one before it. In the last branch, Next(1, level - 1) excludes its
                // upper bound: at level 5 it picks 1 to 3, and at level 2, Next(1, 1) returns 1.
                if(60<=ltRatio){
                    //40%：弟階層を生成
                    level++;
                }else if(40<=ltRatio){
                    //20%：変更なし
                   
                }else if(20<=ltRatio){
                    //20%：兄階層を生成
                    if (1 < level)
                        level--;
                }
                else
                {
                    //20%：兄再階層を生成
                    if(1<level)
                        level = Utility_Testdata.RANDOM.Next(1,level - 1);
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Keeps the canvas filling the whole client area and re-lays out the tree for the new
        /// size; it is called from both Resize and Shown.
        /// </summary>
        private void FitSize()
        {
            //AUTOMETHODLOGGERBEGIN
            Log_Method log__Method = new Log_MethodImpl();
            // Each call gets its own log objects; BeginMethod and EndMethod bracket the work, and
            // EndLogging closes the report last.
            Log_ReportsImpl log_Reports = new Log_ReportsImpl(log__Method);
            log__Method.BeginMethod(Info_TreeBox.Name_Library, this, "FitSize", log_Reports);

            this.ucTreeCanvas1.Location = new System.Drawing.Point(0, 0);
            this.ucTreeCanvas1.Width = ClientSize.Width;
            this.ucTreeCanvas1.Height = ClientSize.Height;

            // Node coordinates depend on the canvas size, so they are recomputed after the size is
            // set, not before.
            this.ucTreeCanvas1.Treebox2.RefreshCoordinate(this.ucTreeCanvas1, log_Reports);

            // The menu's data is refreshed only when one is open.
            if (null!=this.ucTreeCanvas1.Contextmenu2)
            {
                ucTreeCanvas1.Contextmenu2.RefreshData();
            }

            // Repaints after the layout changes so the new positions are drawn.
            Refresh();

            //AUTOMETHODLOGGERENDOFMETHOD
            log__Method.EndMethod(log_Reports);
            log_Reports.EndLogging(log__Method);
        }

        /// <summary>
        /// A resize changes ClientSize, so the canvas must be refitted.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            //サイズ変更の監視
            FitSize();
        }

        /// <summary>
        /// Shown fires once the form first appears, giving the initial fit that sets up the layout.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            //サイズ変更の監視
            FitSize();
        }

        /// <summary>
        /// Builds the context menu on a right click. It does nothing for other buttons or while a
        /// menu is already open. Because the forwarding handler clears the menu after a handled
        /// click, the next right click builds a fresh menu.
        /// </summary>
        private void ucTreeCanvas1_MouseDown(object sender, MouseEventArgs e)
        {
            //AUTOMETHODLOGGERBEGIN
            Log_Method log__Method = new Log_MethodImpl();
            Log_ReportsImpl log_Reports = new Log_ReportsImpl(log__Method);
            log__Method.BeginMethod(Info_TreeBox.Name_Library, this, "ucTreeCanvas1_MouseDown", log_Reports);

            // Only the right button opens a menu.
            if(e.Button==MouseButtons.Right)
            {
                // Prevents a second right click from replacing a menu that is already open.
                if(null==ucTreeCanvas1.Contextmenu2)
                {
                    // The menu is assigned to the canvas first, so each item below is added to
                    // that same instance.
                    ucTreeCanvas1.Contextmenu2 = new SprContextmenu2Impl();
                    
                    //PART1
                    CmItemImpl cmItemImpl2 = new CmItemImpl("読取専用で別窓に開く", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_openViewer);
                    this.ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);
                    // Separators split the items into groups, and items show in the order they are
                    // added.
                    this.ucTreeCanvas1.Contextmenu2.Items.Add(new CmSeparatorImpl());

                    //PART2
                    cmItemImpl2 = new CmItemImpl("ノードの追加（弟）[Ctrl]+[N]", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_addSibling);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("ノードの追加（子）", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_addChild);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("ノードの複製", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_duplicate);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);
                    ucTreeCanvas1.Contextmenu2.Items.Add(new CmSeparatorImpl());


                    //PART3
                    cmItemImpl2 = new CmItemImpl("ノードを上に移動 [Ctrl]+[↑]", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_moveUp);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("ノードを下に移動 [Ctrl]+[↓]", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_moveDown);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("ノードを親に移動 [Ctrl]+[←]", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_moveToParent);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("ノードを子に移動 [Ctrl]+[→]", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_moveToChild);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);
                    ucTreeCanvas1.Contextmenu2.Items.Add(new CmSeparatorImpl());

                    //PART4
                    cmItemImpl2 = new CmItemImpl("ノードの削除", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_remove);
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);
                    ucTreeCanvas1.Contextmenu2.Items.Add(new CmSeparatorImpl());

                    //PART5
                    cmItemImpl2 = new CmItemImpl("プロパティー", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_properties);
                    this.ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    //PART6
                    cmItemImpl2 = new CmItemImpl("全て開く", Font);
                    // Expands every node, then recomputes coordinates and repaints, because
                    // expanding changes which rows are laid out.
                    cmItemImpl2.MouseDown2.Add(
                        (object sender2,MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2) =>
                        {
                        System.Console.WriteLine("「全て開く」");
                        ucTreeCanvas1.Treebox2.ExpandAll();
                        ucTreeCanvas1.Treebox2.RefreshCoordinate(ucTreeCanvas1,log_Reports);
                        ucTreeCanvas1.Refresh();
                        });
                    this.ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("全て閉じる", Font);
                    cmItemImpl2.MouseDown2.Add(ParentForm_collapseAll);
                    this.ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);
                    ucTreeCanvas1.Contextmenu2.Items.Add(new CmSeparatorImpl());

                    //PART7
                    cmItemImpl2 = new CmItemImpl("兄を選択 [↑]", Font);
                    cmItemImpl2.MouseDown2.Add(
                        (object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2) =>
                        {
                            System.Console.WriteLine("兄を選択 [↑]");
                            // Each of the four "select" items does nothing when no node is
                            // highlighted, and otherwise moves the highlight before re-laying out
                            // and repainting.
                            List<TreeNode3Impl> nodes=ucTreeCanvas1.Treebox2.GetHighlightNodes();
                            if(0< nodes.Count)
                            {
                                ucTreeCanvas1.Treebox2.HighlightElderSibling();
                                ucTreeCanvas1.Treebox2.RefreshCoordinate(ucTreeCanvas1, log_Reports);
                                ucTreeCanvas1.Refresh();
                            }
                        });
                    this.ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("弟を選択 [↓]", Font);
                    cmItemImpl2.MouseDown2.Add(
                        (object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2) =>
                        {
                        System.Console.WriteLine("弟を選択 [↓]");
                        List<TreeNode3Impl> nodes = ucTreeCanvas1.Treebox2.GetHighlightNodes();
                        if (0 < nodes.Count)
                        {
                            ucTreeCanvas1.Treebox2.HighlightYoungerSibling();
                            ucTreeCanvas1.Treebox2.RefreshCoordinate(ucTreeCanvas1, log_Reports);
                            ucTreeCanvas1.Refresh();
                        }
                        });
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("親を選択 [←]", Font);
                    cmItemImpl2.MouseDown2.Add(
                        (object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2) =>
                        {
                            System.Console.WriteLine("親を選択 [←]");
                            List<TreeNode3Impl> nodes = ucTreeCanvas1.Treebox2.GetHighlightNodes();
                            if (0 < nodes.Count)
                            {
                                ucTreeCanvas1.Treebox2.HighlightParent();
                                ucTreeCanvas1.Treebox2.RefreshCoordinate(ucTreeCanvas1, log_Reports);
                                ucTreeCanvas1.Refresh();
                            }
                        });
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    cmItemImpl2 = new CmItemImpl("最初の子を選択 [→]", Font);
                    cmItemImpl2.MouseDown2.Add(
                        (object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2) =>
                        {
                            System.Console.WriteLine("「最初の子を選択 [→]」");
                            List<TreeNode3Impl> nodes = ucTreeCanvas1.Treebox2.GetHighlightNodes();
                            if (0 < nodes.Count)
                            {
                                ucTreeCanvas1.Treebox2.HighlightFirstChild();
                                ucTreeCanvas1.Treebox2.RefreshCoordinate(ucTreeCanvas1, log_Reports);
                                ucTreeCanvas1.Refresh();
                            }
                        });
                    ucTreeCanvas1.Contextmenu2.Items.Add(cmItemImpl2);

                    // Called only after every item is in Items, so the refresh covers the whole
                    // list.
                    ucTreeCanvas1.Contextmenu2.RefreshData();
                }
            }

            //AUTOMETHODLOGGERENDOFMETHOD
            log__Method.EndMethod(log_Reports);
            // Logging ends whether or not a menu was built.
            log_Reports.EndLogging(log__Method);
        }

        /// <summary>
        /// ノードがドロップされたとき、dropped を子ごと target の上（isUpperSide）か、target の子の後ろに、target と同じ階層で移す。
        /// </summary>
        private void Treebox2_NodeDropped(TreeNode3Impl target, TreeNode3Impl dropped, bool isUpperSide)
        {
            // Moves dropped together with its subtree. Example: the list is A(1) B(2) C(3) D(2);
            // dropping C on B with isUpperSide false sets depthShift to 2 - 3 = -1, so C is
            // reinserted after B's subtree at depth 2.
            SprTreeboxImpl tree = ucTreeCanvas1.Treebox2;
            // Captures dropped plus the following nodes deeper than it before anything is removed.
            // TakeWhile stops at the first node whose depth is not greater, so the block is
            // exactly the contiguous subtree.
            List<TreeNode3Impl> block = tree.Nodes.Skip(tree.IndexOf(dropped)).TakeWhile((tn, i) => 0 == i || dropped.Tree < tn.Tree).ToList();
            // One offset is applied to every node in the block, so depths inside the subtree keep
            // the same differences between them.
            int depthShift = target.Tree - dropped.Tree;
            // Removal happens before target's index is looked up, so the index reflects the list
            // without the dropped node.
            tree.Remove(dropped, ucTreeCanvas1, false, out TreeNode3Impl nextNode);

            int index = tree.IndexOf(target);
            if (!isUpperSide)
            {
                // Steps past target and all following deeper nodes, so a lower-side drop lands
                // after target's whole subtree. Example: target at index 5 with depth 2, and
                // indexes 6 and 7 at depth 3, makes index 8.
                do { index++; } while (index < tree.Nodes.Count && target.Tree < tree.Nodes[index].Tree);
            }
            // Nodes are inserted at consecutive positions in their original order, which keeps
            // each parent ahead of its children.
            foreach (TreeNode3Impl tn in block)
            {
                tn.SetTree(tn.Tree + depthShift);
                tree.Nodes.Insert(index++, tn);
            }
            // The moved node becomes the keyboard-pointed node, so the menu actions that follow
            // operate on it.
            tree.SetKeyboardPointedNode(dropped, false);
            // Coordinates are rebuilt before the repaint, so the moved rows are drawn in their new
            // places.
            ucTreeCanvas1.RefreshCoordinate();
            ucTreeCanvas1.Refresh();
        }

        /// <summary>
        /// 「読取専用で別窓に開く」のイベント発生時
        /// </summary>
        private static void ParentForm_openViewer(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            // Only writes a console message; no viewer is opened here.
            Console.WriteLine("「読取専用で別窓に開く」");
        }

        /// <summary>
        /// 「ノードの追加（弟）[Ctrl]+[N]」のイベント発生時
        /// </summary>
        private void ParentForm_addSibling(object sender2,MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("ノードの追加（弟）[Ctrl]+[N]");
            // Each edit handler below acts on the keyboard-pointed node and does nothing when it
            // is null.
            TreeNode3Impl nodeRef=ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード

            if (null != nodeRef)
            {
                // AddSibling takes a list, and here it receives a single new empty node.
                List<TreeNode3Impl> insNodes = new List<TreeNode3Impl>();
                insNodes.Add(new TreeNode3Impl());
                ucTreeCanvas1.Treebox2.AddSibling(nodeRef, insNodes, ucTreeCanvas1);
            }
        }

        /// <summary>
        /// 「ノードの追加（子）」のイベント発生時
        /// </summary>
        private void ParentForm_addChild(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("ノードの追加（子）");
            TreeNode3Impl nodeRef = ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード
            if (null != nodeRef)
                //最初の子の追加
                ucTreeCanvas1.Treebox2.AddChild(nodeRef, new TreeNode3Impl(), ucTreeCanvas1);
        }

        /// <summary>
        /// 「ノードの複製」のイベント発生時
        /// </summary>
        private void ParentForm_duplicate(object sender2,MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("ノードの複製");
            TreeNode3Impl nodeRef=ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード
            if (null != nodeRef)
                ucTreeCanvas1.Treebox2.Duplicate(out TreeNode3Impl newNode, nodeRef, ucTreeCanvas1);
        }

        /// <summary>
        /// 「ノードを上に移動 [Ctrl]+[↑]」のイベント発生時
        /// </summary>
        private void ParentForm_moveUp(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("ノードを上に移動 [Ctrl]+[↑]");
            TreeNode3Impl nodeRef=ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード
            if(null != nodeRef)
                ucTreeCanvas1.Treebox2.MoveUp(nodeRef, ucTreeCanvas1);
        }

        /// <summary>
        /// 「ノードを下に移動 [Ctrl]+[↓]」のイベント発生時
        /// </summary>
        private void ParentForm_moveDown(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("ノードを下に移動 [Ctrl]+[↓]");
            TreeNode3Impl nodeRef=ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード
            if (null!=nodeRef)
                ucTreeCanvas1.Treebox2.MoveDown(nodeRef, ucTreeCanvas1);
        }

        /// <summary>
        /// 「ノードを親に移動 [Ctrl]+[←]」のイベント発生時
        /// </summary>
        private void ParentForm_moveToParent(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("ノードを親に移動 [Ctrl]+[←]");
            TreeNode3Impl nodeRef = ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード
            if (null != nodeRef)
                ucTreeCanvas1.Treebox2.MoveToParent(nodeRef, ucTreeCanvas1);
        }

        /// <summary>
        /// 「ノードを子に移動 [Ctrl]+[→]」のイベント発生時
        /// </summary>
        private void ParentForm_moveToChild(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("「ノードを子に移動 [Ctrl]+[→]」");
            TreeNode3Impl nodeRef = ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード
            if (null!=nodeRef)
                ucTreeCanvas1.Treebox2.MoveToChild(nodeRef, ucTreeCanvas1);
        }

        /// <summary>
        /// 「ノードの削除」のイベント発生時
        /// </summary>
        private void ParentForm_remove(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("「ノードの削除」");
            TreeNode3Impl nodeRef = ucTreeCanvas1.Treebox2.KeyboardPointedNode;//最後のクリックノード
            if (null!=nodeRef)
                ucTreeCanvas1.Treebox2.Remove(nodeRef, ucTreeCanvas1, true,out TreeNode3Impl nextSelectNode);
        }

        /// <summary>
        /// 「プロパティー」のイベント発生時
        /// </summary>
        private static void ParentForm_properties(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            // Only writes a console message.
            Console.WriteLine("「プロパティー」");
        }

        /// <summary>
        /// 全て閉じる のイベント発生時
        /// </summary>
        private void ParentForm_collapseAll(object sender2, MouseEventArgs e2, ref bool isHit2, Log_Reports log_Reports2)
        {
            Console.WriteLine("「全て閉じる」");
            // Collapses every node through the tree, passing the canvas.
            ucTreeCanvas1.Treebox2.CollapseAll(ucTreeCanvas1);
        }
    }
}
