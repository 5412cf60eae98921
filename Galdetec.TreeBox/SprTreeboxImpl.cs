/*
 * Keeps a tree as one flat list of nodes in display order: each node's Tree value is its depth,
 * and a node's subtree is the run of following nodes that are deeper. Every edit, navigation and
 * layout step relies on that order. Editing methods move such runs within the list, point the
 * keyboard cursor at a node, lay out with RefreshCoordinate, scroll with RefreshByKeyboardPointed,
 * lay out again and repaint the canvas. RefreshCoordinate turns depths and hide flags into stored
 * row, icon, title, expander and tree-line positions, scroll sizes and the cursor frame, and
 * OnPaint draws only from those values. The mouse handlers share the hover flags, drag source,
 * insert bar and press time: OnMouseMove marks the row under the pointer, OnMouseDown acts on that
 * row, and OnMouseUp hands a drop to the registered delegates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Galdetec.Lib;
using Galdetec.Syntax;

namespace Galdetec.TreeBox
{
    public class SprTreeboxImpl
    {
        /// ==============================================
        /// フィールド
        private KpCursorImpl kpCursor_;
        /// <summary>
        /// Folder that OnLoad scans for *.png icons. Each file name, without its directory, becomes
        /// a key in the image map, and a node's ListiconPng must match such a key to get an icon.
        /// </summary>
        private String listiconFolder_;
        /// <summary>
        /// Width given to every row rectangle. RefreshCoordinate sets it on each layout to the
        /// control width minus the vertical scrollbar's Bold.
        /// </summary>
        private Int32 listWidth_;
        /// <summary>
        /// Flat node list in display order. A node's descendants are the nodes right after it that
        /// have a greater Tree value, and the first node at the same depth or shallower ends the
        /// subtree.
        /// </summary>
        private List<TreeNode3Impl> nodes_;
        private ImageList2 imageList2_;
        /// <summary>
        /// Holds the widest title right edge and the summed height of the visible rows from the
        /// last layout. It sizes the sliders and limits horizontal and wheel scrolling.
        /// </summary>
        private Size appearDataSize_;
        /// <summary>
        /// Its ViewBounds X and Y are the scroll offsets. Stored bounds are in content coordinates,
        /// and subtracting these offsets turns them into control coordinates for hit tests and
        /// painting.
        /// </summary>
        private ScrollpaneImpl scrollpane_;
        /// <summary>
        /// Position of the last left press that landed off the scrollbars. A value of (0,0) means
        /// no drag, so a drag counts as live only while both coordinates are nonzero.
        /// </summary>
        private Point mouseDragSrc_;
        /// <summary>
        /// Content coordinates of the drop bar, set in OnMouseMove. OnPaint draws the bar only when
        /// both X and Y are nonzero.
        /// </summary>
        private Point insertbarLoc_;
        /// <summary>
        /// Content-coordinate frames around the icon part and the title part of the hovered row.
        /// They are rebuilt both in OnMouseMove and on every layout.
        /// </summary>
        private Rectangle mousePointedIconside_;
        private Rectangle mousePointedTitleside_;
        /// <summary>
        /// Handlers called by OnMouseUp in list order. Each gets the drop target, the dragged
        /// (keyboard-pointed) node, and whether the drop was on the target's upper half.
        /// </summary>
        private List<DELEGATE_NodeDropped> dlgt_DropList;
        /// <summary>
        /// Time of the last press on a row, or DateTime.MaxValue when no press is active. It is
        /// written only through SetNodePressTime1, which also changes the cursor's drag state.
        /// </summary>
        private DateTime nodePressTime1_;

        /// ==============================================
        /// パブリック メソッド
        public SprTreeboxImpl()
        {
            // The collaborators are created before SetNodePressTime1 runs, because that method
            // writes to KpCursor.
            this.Nodes = new List<TreeNode3Impl>();
            this.Scrollpane = new ScrollpaneImpl();
            this.KpCursor = new KpCursorImpl();
            this.MouseDragSrc = new Point();
            this.InsertbarLoc = new Point();
            this.MousePointedIconside = new Rectangle();
            this.MousePointedTitleside = new Rectangle();
            this.Dlgt_DropList = new List<DELEGATE_NodeDropped>();
            // Starts in the no-press state, which also sets the cursor's drag state to No.
            SetNodePressTime1(DateTime.MaxValue);
        }

        /// <summary>
        /// Hit-tests a point in control coordinates against the visible rows. Each row's stored Y
        /// is shifted by the vertical scroll offset, X is used as stored, and the first containing
        /// row wins; the result is null when no visible row holds the point. Rectangle.Contains
        /// includes the top edge and excludes the bottom one, so a point on the boundary between
        /// two rows belongs to the lower row.
        /// </summary>
        public TreeNode3Impl GetItemAtMousePoint(Point p)
        {
            TreeNode3Impl tn = null;
            ForEachAppear(delegate(TreeNode3Impl tn2, ref Boolean isBreak2)
            {
                if ((new Rectangle(
                    tn2.DataBounds.X,
                    tn2.DataBounds.Y - this.Scrollpane.ViewBounds.Y,
                    tn2.DataBounds.Width,
                    tn2.DataBounds.Height)).Contains(p))
                {
                    tn = tn2;
                    isBreak2 = true;
                }
            });
            return tn;
        }

        /// <summary>
        /// Shows the children of a collapsed node. With isSubFolder every descendant is shown;
        /// otherwise only the direct children are shown.
        /// </summary>
        public void Expand(
              TreeNode3Impl tn
            , Boolean isSubFolder
        )
        {
            Int32 index = this.IndexOf(tn);
            TreeNode3Impl nextTn = GetNextNode(index);
            // Nothing changes unless the very next node is deeper, so a leaf is never marked
            // expanded by this method.
            if ((null != nextTn) && (tn.Tree < nextTn.Tree))
            {
                tn.IsExpanded = true;
                // Every descendant is made visible whatever state the inner folders had, but the
                // inner folders' own IsExpanded flags are left as they were.
                if (isSubFolder)
                {
                    for (Int32 i = index + 1; i < this.Nodes.Count; i++)
                    {
                        if (tn.Tree < this.Nodes[i].Tree)
                        {
                            this.Nodes[i].IsHiddenUnexpanded = false;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Only direct children, one level deeper, are shown. Deeper descendants are
                    // skipped without change, so grandchildren under a collapsed child stay
                    // hidden. Example: for depths 1,2,3,2,1, expanding the first node shows
                    // entries 1 and 3, leaves entry 2 alone, and stops at the final depth-1 node.
                    for (Int32 i = index + 1; i < this.Nodes.Count; i++)
                    {
                        if (tn.Tree + 1 == this.Nodes[i].Tree)
                        {
                            this.Nodes[i].IsHiddenUnexpanded = false;
                        }
                        else if (tn.Tree + 1 < this.Nodes[i].Tree)
                        {
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// すべて展開。
        /// </summary>
        public void ExpandAll()
        {
            // Every node becomes visible. A node is marked expanded only when the next node is
            // deeper, so leaves keep their flag, and the last node, which has no successor, is
            // never marked.
            for (Int32 i = 0; i < this.Nodes.Count; i++)
            {
                TreeNode3Impl node, node_next;
                if (i == this.Nodes.Count - 1)
                {
                    node = this.Nodes[i];
                    node_next = null;
                }
                else
                {
                    node = this.Nodes[i];
                    node_next = this.Nodes[i + 1];
                }

                if (null != node_next)
                {
                    if (node.Tree < node_next.Tree)
                    {
                        node.IsExpanded = true;
                    }
                }
                node.IsHiddenUnexpanded = false;
            }
        }

        public void Collapse(
            TreeNode3Impl tn
        )
        {
            Int32 index = this.IndexOf(tn);
            TreeNode3Impl nextTn = GetNextNode(index);
            if (nextTn != null && tn.Tree < nextTn.Tree)
            {
                tn.IsExpanded = false;
                for (Int32 i = index + 1; i < this.Nodes.Count; i++)
                {
                    if (tn.Tree < this.Nodes[i].Tree)
                    {
                        this.Nodes[i].IsExpanded = false;
                        this.Nodes[i].IsHiddenUnexpanded = true;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// すべて折りたたんだ状態にする。
        /// </summary>
        public void CollapseAll(
            UcTreeCanvas ucTreeCanvas
        )
        {
            #region テスト情報
            // Each logged method builds its own method and report objects, opens them with
            // BeginMethod, and closes them with EndMethod and then EndLogging before returning.
            // The report is passed on to RefreshCoordinate so that its nested entry lands in the
            // same report.
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "CollapseAll"
                , log_ReportsT
            );
            #endregion テスト情報

            // Only nodes whose next node is deeper get IsExpanded set to false. Depth 1 is treated
            // as the top level: every deeper node is hidden, while depth-1 nodes keep whatever
            // visibility they had.
            for (Int32 i = 0; i < this.Nodes.Count; i++)
            {
                TreeNode3Impl node, node_next;
                if (i == this.Nodes.Count - 1)
                {
                    node = this.Nodes[i];
                    node_next = null;
                }
                else
                {
                    node = this.Nodes[i];
                    node_next = this.Nodes[i + 1];
                }

                if (null != node_next)
                {
                    if (node.Tree < node_next.Tree)
                    {
                        node.IsExpanded = false;
                    }
                }

                if (1 < node.Tree)
                {
                    node.IsHiddenUnexpanded = true;
                }
            }

            // スクロール位置を戻す。
            Scrollpane.SetViewY(0);

            // カーソルの位置を戻す。
            TreeNode3Impl tn = GetNode(0);
            // GetNode returns null on an empty list, which skips the cursor step. Otherwise the
            // first node is highlighted, without other highlights being cleared, and becomes the
            // only keyboard-pointed node.
            if (null != tn)
            {
                tn.IsHighlight = true;
                SetKeyboardPointedNode(tn, false);
            }

            // ビューのレイアウトし直し。
            RefreshCoordinate(ucTreeCanvas, log_ReportsT);

            // ビュー更新。
            ucTreeCanvas.Refresh();

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// Removes a node together with its subtree and returns whether anything was removed. When
        /// upTnToKp is set, the node that slides into the removed node's old index, which is the
        /// first node after the removed block, becomes keyboard-pointed and is returned in upKp.
        /// Otherwise upKp is null.
        /// </summary>
        public Boolean Remove(TreeNode3Impl tn, UcTreeCanvas ucTreeCanvas, Boolean upTnToKp, out TreeNode3Impl upKp)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "Remove"
                , log_ReportsT
            );
            #endregion テスト情報

            Boolean isUpdate = false;
            // The index is taken before removal. Afterwards the same index names the first node
            // that followed the removed block.
            Int32 index = Nodes.IndexOf(tn);
            List<TreeNode3Impl> removeTnL = new List<TreeNode3Impl>();
            Int32 tree0 = 0;
            // Collects the node, then each following deeper node until one at its depth or
            // shallower appears. Descendants are collected only once tree0 is above 0, so for a
            // node at depth 0 only the node itself is taken. Example: for depths 1,2,3,1, removing
            // the first node takes three nodes.
            foreach(TreeNode3Impl tn2 in Nodes){
                if (tn2 == tn)
                {
                    tree0 = tn2.Tree;
                    removeTnL.Add(tn2);
                }
                else if (0 < tree0)
                {
                    if (tree0 < tn2.Tree)
                    {
                        removeTnL.Add(tn2);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                }
            }

            // Removal happens after the scan, because changing Nodes inside a foreach over Nodes
            // would throw an InvalidOperationException.
            foreach(TreeNode3Impl tn2 in removeTnL)
            {
                Nodes.Remove(tn2);
                isUpdate = true;
            }

            upKp = null;
            if (upTnToKp)
            {
                // If the removed block was at the end of the list, index now equals Count, and
                // for a tn not in the list it is -1, so no node is pointed.
                if (0 <= index && index < Nodes.Count)
                {
                    upKp = Nodes[index];
                    SetKeyboardPointedNode(upKp, false);
                }
            }

            // Layout runs through the canvas's Treebox2. It runs before the scroll because
            // RefreshByKeyboardPointed reads the new row positions, and again afterwards because
            // the scroll offset changed.
            ucTreeCanvas.Treebox2.RefreshCoordinate(ucTreeCanvas, log_ReportsT);
            if (null != upKp)
            {
                RefreshByKeyboardPointed(upKp);
                ucTreeCanvas.Treebox2.RefreshCoordinate(ucTreeCanvas, log_ReportsT);
            }

            ucTreeCanvas.Refresh();

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報

            return isUpdate;
        }

        /// <summary>
        /// Inserts a node right after baseTn's whole subtree at baseTn's depth, or appends it at
        /// depth 1 when baseTn is null. The loop ends after its first pass, so only the first
        /// element of newTnL is handled, and the result tells whether that node was inserted. An
        /// empty list inserts nothing and returns false.
        /// </summary>
        public Boolean AddSibling(TreeNode3Impl baseTn
            , List<TreeNode3Impl> newTnL
            , UcTreeCanvas ucTreeCanvas)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "AddSibling"
                , log_ReportsT
            );
            #endregion テスト情報

            Boolean isUpdate = false;
            foreach (TreeNode3Impl tn2 in newTnL)
            {
                // Adding a node next to itself is refused with an exception before anything
                // changes.
                if (baseTn == tn2)
                {
                    throw new Exception(
                        this.GetType().Name + "#AddSibling:" +
                        "追加基準ノードと、これから追加しようとしているノードが同じです。" +
                        "エラーです。");
                }

                if (null != baseTn)
                {
                    Int32 index = Nodes.IndexOf(baseTn);
                    if (0 <= index)
                    {
                        // index advances to baseTn's last descendant, so the insertion at index +
                        // 1 lands after the subtree. Example: for depths 1 (the base),2,2,1, the
                        // new node goes to position 3, just before the next depth-1 node.
                        for (Int32 i = index + 1; i < Nodes.Count; i++)
                        {
                            if (baseTn.Tree < Nodes[i].Tree)
                            {
                                index = i;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // The new node takes baseTn's depth, and any depth it had before is
                        // overwritten.
                        tn2.SetTree(baseTn.Tree);
                        Nodes.Insert(index + 1, tn2);
                        isUpdate = true;
                    }
                    else
                    {
                        // When baseTn is not in the list, a message box is shown and the list is
                        // left unchanged.
                        isUpdate = false;
                        MessageBox.Show(ucTreeCanvas,
                            "自分の子になることはできません。", "制限されている操作", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    tn2.SetTree(1);
                    Nodes.Add(tn2);
                    isUpdate = true;
                }

                // 直接レイアウト操作をしている。
                if (isUpdate)
                {
                    // The new node becomes the only keyboard-pointed node. Then come layout, a
                    // scroll toward the node and a second layout, so the stored coordinates match
                    // the final scroll offset.
                    SetKeyboardPointedNode(tn2, false);

                    RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                    RefreshByKeyboardPointed(tn2);
                    RefreshCoordinate(ucTreeCanvas, log_ReportsT);

                    ucTreeCanvas.Refresh();
                }

                break;
            }

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報

            return isUpdate;
        }

        /// <summary>
        /// Appends newTn as the last child of baseTn: it goes after baseTn's entire subtree, one
        /// level deeper. When baseTn is not in the list nothing happens and nothing is repainted.
        /// Example: for a base at depth 1 followed by depths 2,3,1, the new depth-2 node lands
        /// before the final depth-1 node.
        /// </summary>
        public void AddChild(TreeNode3Impl baseTn
            , TreeNode3Impl newTn, UcTreeCanvas ucTreeCanvas)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "AddChild"
                , log_ReportsT
            );
            #endregion テスト情報

            Int32 index = Nodes.IndexOf(baseTn);
            if (0 <= index)
            {
                for (Int32 i = index + 1; i < Nodes.Count; i++)
                {
                    if (baseTn.Tree < Nodes[i].Tree)
                    {
                        index = i;
                    }
                    else
                    {
                        break;
                    }
                }
                newTn.SetTree(baseTn.Tree + 1);
                Nodes.Insert(index + 1, newTn);

                SetKeyboardPointedNode(newTn, false);

                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                RefreshByKeyboardPointed(newTn);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);

                ucTreeCanvas.Refresh();
            }

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// ・挿入する数だけ数えて。
        /// ・baseTnの直下に挿入する。
        /// ・ただし、baseTnの子は階層を変更する。
        /// </summary>
        public void InsertChild(TreeNode3Impl baseTn
            , Int32 insertIndex, TreeNode3Impl newTn)
        {
            // Unlike AddChild, this method does not point, lay out or repaint. The new row has no
            // coordinates until RefreshCoordinate runs.
            Int32 index = Nodes.IndexOf(baseTn);
            if (0 <= index)
            {
                // Example: base depth 1, followed by depths 2,3,2. insertIndex 0 inserts right
                // after the base. insertIndex 1 passes the first child and its subtree, so the
                // node is inserted before the second child. Deeper nodes do not decrement the
                // count.
                Int32 remaining = insertIndex;
                index++;
                // If insertIndex is larger than the number of children, or negative so that it
                // never reaches 0, the loop runs to the end of baseTn's subtree and the node
                // becomes the last child.
                for (Int32 i = index; i < Nodes.Count;  i++)
                {
                    if (baseTn.Tree + 1 == Nodes[i].Tree)
                    {
                        if (0 == remaining)
                        {
                            break;
                        }
                        remaining--;
                        index = i + 1;
                    }
                    else if (baseTn.Tree + 1 < Nodes[i].Tree)
                    {
                        index = i + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                newTn.SetTree(baseTn.Tree + 1);
                Nodes.Insert(index, newTn);
            }
        }

        /// <summary>
        /// Copies baseTn and its subtree as a new block right after the original subtree. The copy
        /// of baseTn is returned in newTn_Out, or null when baseTn is not in the list. Each clone
        /// is placed by AddSibling after the previous clone's subtree and then given the depth of
        /// the node it copies, so the block keeps its shape.
        /// </summary>
        public void Duplicate(
              out TreeNode3Impl newTn_Out
            , TreeNode3Impl baseTn
            , UcTreeCanvas ucTreeCanvas
        )
        {
            List<TreeNode3Impl> dupTnL = new List<TreeNode3Impl>();
            Int32 index = Nodes.IndexOf(baseTn);
            if (0 <= index)
            {
                Int32 tree = baseTn.Tree;
                dupTnL.Add(baseTn);
                for (Int32 i = index + 1; i < Nodes.Count; i++)
                {
                    if (tree < Nodes[i].Tree)
                    {
                        dupTnL.Add(Nodes[i]);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            newTn_Out = null;
            TreeNode3Impl baseTn2 = baseTn;
            // Example: for A at depth 1, B at 2 and C at 3, A' goes after C at depth 1. B' is
            // added right after A' as its sibling and then set to depth 2. C' goes after B' at
            // depth 2 and is then set to 3, giving A,B,C,A',B',C'.
            foreach (TreeNode3Impl dupTn in dupTnL)
            {
                TreeNode3Impl newTn = (TreeNode3Impl)dupTn.Clone();
                if (null == newTn_Out)
                {
                    newTn_Out = newTn;
                }

                List<TreeNode3Impl> dupChildTnL =
                    new List<TreeNode3Impl>();
                dupChildTnL.Add(newTn);
                // Each call also makes the clone keyboard-pointed, lays out and repaints, so after
                // the loop the last clone is the pointed node.
                this.AddSibling(
                    baseTn2,
                    dupChildTnL,
                    ucTreeCanvas);

                newTn.SetTree(dupTn.Tree);
                baseTn2 = newTn;
            }
            // Laid out and painted again, now that the last clone has its own depth too.
            ucTreeCanvas.RefreshCoordinate();
            ucTreeCanvas.Refresh();
        }

        /// <summary>
        /// Linear search by reference that returns the first matching position, or -1 when the node
        /// is absent.
        /// </summary>
        public Int32 IndexOf(TreeNode3Impl expected)
        {
            Int32 ret = -1;
            for (Int32 i = 0; i < Nodes.Count; i++)
            {
                if (expected == Nodes[i])
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Moves the node and its subtree up past its elder sibling's block, so the node's block
        /// starts at the elder sibling's old index. When there is no elder sibling under the same
        /// parent nothing moves, but the node is still pointed and the view is refreshed.
        /// </summary>
        public void MoveUp(TreeNode3Impl tnKp,UcTreeCanvas ucTreeCanvas)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "MoveUp"
                , log_ReportsT
            );
            #endregion テスト情報
            Int32 index = Nodes.IndexOf(tnKp);
            if (0 <= index)
            {
                List<TreeNode3Impl> moveTnL = new List<TreeNode3Impl>();
                moveTnL.Add(tnKp);
                for (Int32 j = index + 1; j < Nodes.Count; j++)
                {
                    if (tnKp.Tree < Nodes[j].Tree)
                    {
                        moveTnL.Add(Nodes[j]);
                    }
                    else
                    {
                        break;
                    }
                }

                // The backward scan skips deeper nodes, which belong to the elder sibling's
                // subtree, and stops at a shallower node, which is the parent.
                for (Int32 i = index - 1; 0 <= i; i--)
                {
                    if (tnKp.Tree == Nodes[i].Tree)
                    {
                        // Each moved node sits after position i, so removing it does not shift i2,
                        // and inserting at an increasing i2 keeps the block's order. Example: for
                        // X1,Y2,A1,B2, moving A first gives A,X,Y,B and then A,B,X,Y.
                        Int32 i2 = i;
                        foreach (TreeNode3Impl tn2 in moveTnL)
                        {
                            Nodes.Remove(tn2);
                            Nodes.Insert(i2, tn2);
                            i2++;
                        }
                        break;
                    }
                    else if (Nodes[i].Tree < tnKp.Tree)
                    {
                        break;
                    }
                }

                SetKeyboardPointedNode(tnKp, false);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                RefreshByKeyboardPointed(KeyboardPointedNode);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                ucTreeCanvas.Refresh();
            }
            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// 戻り値：
        /// -1：なし
        /// 0以上：兄が見つかった。
        /// </summary>
        public Int32 IndexOfElderSibling(Int32 index)
        {
            // Walks back over deeper nodes to the nearest node at the same depth. Reaching a
            // shallower node, the parent, first gives -1, and index 0 gives -1 at once.
            // Nodes[index] is read on every step, so index must be a valid position.
            Int32 retIndex = -1;
            for(Int32 i=index-1;0<=i;i--)
            {
                TreeNode3Impl tn = Nodes[i];
                if (tn.Tree == Nodes[index].Tree)
                {
                    retIndex = i;
                    break;
                }
                else if (Nodes[index].Tree < tn.Tree)
                {
                }
                else
                {
                    break;
                }

            }
            return retIndex;
        }

        /// <summary>
        /// 戻り値：
        /// -1：なし
        /// 0以上：親が見つかった。
        /// </summary>
        public Int32 IndexOfParent(Int32 index)
        {
            // The parent is the nearest earlier node with a smaller depth. A node with no such
            // node before it gives -1.
            Int32 retIndex = -1;
            for (Int32 i = index - 1; 0 <= i; i--)
            {
                TreeNode3Impl tn = Nodes[i];
                if (tn.Tree < Nodes[index].Tree)
                {
                    retIndex = i;
                    break;
                }
            }
            return retIndex;
        }

        /// <summary>
        /// ハイライトしているツリーを親にする。
        /// </summary>
        public void HighlightParent()
        {
            // Only the first highlighted node in list order moves to its parent. Any other
            // highlights stay, and nothing is laid out or repainted here.
            List<TreeNode3Impl> tnL = GetHighlightNodes();
            if (0 < tnL.Count)
            {
                Int32 nodeIndex = IndexOfParent(
                    Nodes.IndexOf(tnL[0]));
                if (-1 != nodeIndex)
                {
                    tnL[0].IsHighlight = false;
                    Nodes[nodeIndex].IsHighlight = true;
                }
            }
        }

        /// <summary>
        /// キーボードポインティング状態にしているツリーを上に移動する。
        /// </summary>
        public void KeyboardPointedParent()
        {
            // Flags are set directly rather than through SetKeyboardPointedNode, so only these two
            // nodes change. No layout or repaint happens here.
            TreeNode3Impl tnKp = KeyboardPointedNode;
            if (null != tnKp)
            {
                Int32 nodeIndex = IndexOfParent(
                    Nodes.IndexOf(tnKp));
                if (-1 != nodeIndex)
                {
                    tnKp.IsKeyboardPointed = false;
                    Nodes[nodeIndex].IsKeyboardPointed = true;
                }
            }
        }

        /// <summary>
        /// 戻り値：
        /// -1：なし
        /// 0以上：要素インデックス。
        /// </summary>
        public Int32 IndexOfUp(Int32 index, Boolean isSkipHidden)
        {
            // With isSkipHidden, the search goes back to the nearest node not hidden by a
            // collapsed ancestor. Without it, the result is simply index - 1, or -1 at the top.
            // Null entries count as absent.
            Int32 passIndex;
            if (isSkipHidden)
            {
                passIndex = -1;
                for (Int32 i = index-1; 0 <= i; i--)
                {
                    if (null != Nodes[i])
                    {
                        if (!Nodes[i].IsHiddenUnexpanded)
                        {
                            passIndex = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (0 <= index - 1)
                {
                    if (null != Nodes[index - 1])
                    {
                        passIndex = index - 1;
                    }
                    else
                    {
                        passIndex = -1;
                    }
                }
                else
                {
                    passIndex = -1;
                }
            }
            return passIndex;
        }

        /// <summary>
        /// ハイライトしているツリーを上にカーソルを持っていく。
        /// </summary>
        /// <param name="isSkipHidden">たたまれた兄弟を飛ばすかどうか。</param>
        public void HighlightUp(Boolean isSkipHidden)
        {
            List<TreeNode3Impl> tnL = GetHighlightNodes();
            if (0 < tnL.Count)
            {
                // A negative result means there is no row above, and the highlight stays where it
                // is.
                Int32 nodeIndex = IndexOfUp(
                    Nodes.IndexOf(tnL[0]), isSkipHidden);
                if (!(0 > nodeIndex))
                {
                    tnL[0].IsHighlight = false;
                    Nodes[nodeIndex].IsHighlight = true;
                }
            }
        }

        /// <summary>
        /// キーボードポインティング状態にしているツリーを上に移動する。
        /// </summary>
        public void KeyboardPointedUp()
        {
            TreeNode3Impl tnKp = KeyboardPointedNode;
            if (null != tnKp)
            {
                // Hidden rows are always skipped here, so this move does not land on a node inside
                // a collapsed folder.
                Int32 nodeIndex = IndexOfUp(
                    Nodes.IndexOf(tnKp), true);
                if (!(0 > nodeIndex))
                {
                    tnKp.IsKeyboardPointed = false;
                    Nodes[nodeIndex].IsKeyboardPointed = true;
                }
            }
        }

        /// <summary>
        /// 戻り値：
        /// -1：なし
        /// 0以上：要素インデックス。
        /// </summary>
        public Int32 IndexOfDown(Int32 index, Boolean isSkipHidden)
        {
            // Mirror of IndexOfUp. Example: for depths 1 (collapsed), 2 (hidden), 2 (hidden), 1,
            // starting at 0 gives 3 with skipping and 1 without.
            Int32 passIndex;
            if (isSkipHidden)
            {
                passIndex = -1;
                for (Int32 i = index + 1; i < Nodes.Count; i++)
                {
                    if (null != Nodes[i])
                    {
                        if (!Nodes[i].IsHiddenUnexpanded)
                        {
                            passIndex = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (index + 1 < Nodes.Count)
                {
                    if (null != Nodes[index + 1])
                    {
                        passIndex = index + 1;
                    }
                    else
                    {
                        passIndex = -1;
                    }
                }
                else
                {
                    passIndex = -1;
                }
            }
            return passIndex;
        }

        /// <summary>
        /// ハイライトしているツリーを下にカーソルを持っていく。
        /// </summary>
        /// <param name="isSkipHidden">たたまれた兄弟を飛ばすかどうか。</param>
        public void HighlightDown(Boolean isSkipHidden)
        {
            List<TreeNode3Impl> tnL = GetHighlightNodes();
            if (0 < tnL.Count)
            {
                // Only the first highlighted node moves, and a negative index leaves it in place.
                Int32 nodeIndex = IndexOfDown(
                    Nodes.IndexOf(tnL[0]), isSkipHidden);
                if (!(0 > nodeIndex))
                {
                    tnL[0].IsHighlight = false;
                    Nodes[nodeIndex].IsHighlight = true;
                }
            }
        }

        /// <summary>
        /// キーボードポインティング状態にしているツリーを下に移動する。
        /// </summary>
        public void KeyboardPointedDown()
        {
            TreeNode3Impl tnKp = KeyboardPointedNode;
            if (null != tnKp)
            {
                // Like KeyboardPointedUp, this always skips hidden rows and does no layout.
                Int32 nodeIndex = IndexOfDown(
                    Nodes.IndexOf(tnKp),true);
                if (!(0 > nodeIndex))
                {
                    tnKp.IsKeyboardPointed = false;
                    Nodes[nodeIndex].IsKeyboardPointed = true;
                }
            }
        }

        /// <summary>
        /// ハイライトしているツリーを兄にする。
        /// </summary>
        public void HighlightElderSibling()
        {
            List<TreeNode3Impl> tnL = GetHighlightNodes();
            if (0 < tnL.Count)
            {
                Int32 index = Nodes.IndexOf(tnL[0]);
                TreeNode3Impl elderTn = null;
                // Same scan as IndexOfElderSibling, but it returns the node. Deeper nodes are
                // passed over, and reaching the parent ends the search with no result.
                for (Int32 i = index - 1; 0 <= i; i--)
                {
                    TreeNode3Impl tn = Nodes[i];
                    if (tn.Tree == tnL[0].Tree)
                    {
                        elderTn = tn;
                        break;
                    }
                    else if (tn.Tree < tnL[0].Tree)
                    {
                        break;
                    }

                }

                if (null != elderTn)
                {
                    tnL[0].IsHighlight = false;
                    elderTn.IsHighlight = true;
                }
            }
        }

        /// <summary>
        /// ハイライトしているツリーを弟にする。
        /// </summary>
        public void HighlightYoungerSibling()
        {
            List<TreeNode3Impl> tnL = GetHighlightNodes();
            if (0 < tnL.Count)
            {
                Int32 index = Nodes.IndexOf(tnL[0]);
                TreeNode3Impl youngerTn = null;
                // Walks forward over the current node's descendants to the next node at its depth.
                // A shallower node marks the end of the parent's subtree and means there is no
                // younger sibling.
                for (Int32 i = index + 1; i < Nodes.Count; i++)
                {
                    TreeNode3Impl tn = Nodes[i];
                    if (tn.Tree == tnL[0].Tree)
                    {
                        youngerTn = tn;
                        break;
                    }
                    else if (tn.Tree < tnL[0].Tree)
                    {
                        break;
                    }

                }

                if (null != youngerTn)
                {
                    tnL[0].IsHighlight = false;
                    youngerTn.IsHighlight = true;
                }
            }
        }

        /// <summary>
        /// 戻り値：
        /// -1：なし
        /// 0以上：要素インデックス。
        /// </summary>
        public Int32 IndexOfFirstChild(Int32 index)
        {
            // Because a subtree directly follows its root, the first child, if there is one, is
            // always the very next node. The last index gives -1.
            Int32 retIndex;
            if (index + 1 < Nodes.Count)
            {
                if (Nodes[index].Tree < Nodes[index + 1].Tree)
                {
                    retIndex = index + 1;
                }
                else
                {
                    retIndex = -1;
                }
            }
            else
            {
                retIndex = -1;
            }
            return retIndex;
        }

        /// <summary>
        /// ハイライトしているツリーの長女を担ぎ上げる。
        /// </summary>
        public void HighlightFirstChild()
        {
            List<TreeNode3Impl> tnL = GetHighlightNodes();
            if (0 < tnL.Count)
            {
                Int32 index = Nodes.IndexOf(tnL[0]);
                Int32 firstChildIndex = IndexOfFirstChild(index);
                TreeNode3Impl firstChildTn;
                // The range check also turns the -1 result into null.
                if ((0 <= firstChildIndex) && (firstChildIndex < Nodes.Count))
                {
                    firstChildTn = Nodes[firstChildIndex];
                }
                else
                {
                    firstChildTn = null;
                }

                if (null != firstChildTn)
                {
                    tnL[0].IsHighlight = false;
                    firstChildTn.IsHighlight = true;
                }
            }
        }

        /// <summary>
        /// キーボードポインティング状態にしているツリーの長女を担ぎ上げる。
        /// </summary>
        public void KeyboardPointedFirstChild()
        {
            TreeNode3Impl  tnKp = KeyboardPointedNode;
            if (null != tnKp)
            {
                Int32 index = Nodes.IndexOf(tnKp);
                Int32 firstChildIndex = IndexOfFirstChild(index);
                TreeNode3Impl firstChildTn;
                if((0 <= firstChildIndex) && (firstChildIndex < Nodes.Count))
                {
                    firstChildTn = Nodes[firstChildIndex];
                }
                else
                {
                    firstChildTn = null;
                }

                if (null != firstChildTn)
                {
                    // Direct children are shown first, so the newly pointed child is not a hidden
                    // row. The node certainly has children here, so Expand takes effect.
                    Expand(tnKp, false);
                    tnKp.IsKeyboardPointed = false;
                    firstChildTn.IsKeyboardPointed = true;
                }
            }
        }

        /// <summary>
        /// ツリーを下に移動する。
        /// </summary>
        public void MoveDown(TreeNode3Impl baseTn
            , UcTreeCanvas ucTreeCanvas)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "MoveDown"
                , log_ReportsT
            );
            #endregion テスト情報

            // Collects the node's subtree and its younger sibling. The scan stops at the sibling
            // or at a shallower node; in the second case there is no sibling and only a console
            // line is written.
            Int32 index = Nodes.IndexOf(baseTn);
            List<TreeNode3Impl> moveNodeL = new List<TreeNode3Impl>();
            TreeNode3Impl youngerTn = null;
            if (0 <= index)
            {
                Int32 tree = baseTn.Tree;
                moveNodeL.Add(baseTn);
                for (Int32 i = index + 1; i < Nodes.Count; i++)
                {
                    if (tree < Nodes[i].Tree)
                    {
                        moveNodeL.Add(Nodes[i]);
                    }
                    else if(Nodes[i].Tree == tree)
                    {
                        youngerTn = Nodes[i];
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if(null == youngerTn)
            {
                System.Console.WriteLine("SprTreeboxImpl#MoveDown: 弟がいません。");
            }
            else
            {
                // The block is removed before the sibling's position is measured, so index2 is
                // taken in the shortened list.
                foreach(TreeNode3Impl moveNode in moveNodeL)
                {
                    Nodes.Remove(moveNode);
                }
                Int32 index2 = Nodes.IndexOf(youngerTn);
                // index2 advances to the sibling's last descendant, and the block is inserted
                // after it in its original order. Example: for A1,B2,C1,D2, moving A gives
                // C,D,A,B.
                for(Int32 i=index2+1; i < Nodes.Count; i++)
                {
                    if(youngerTn.Tree < Nodes[i].Tree)
                    {
                        index2 = i;
                    }
                    else
                    {
                        break;
                    }
                }


                Int32 i2 = index2 + 1;
                foreach (TreeNode3Impl moveNode in moveNodeL)
                {
                    Nodes.Insert(i2, moveNode);
                    i2++;
                }
                SetKeyboardPointedNode(baseTn, false);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                RefreshByKeyboardPointed(this.KeyboardPointedNode);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                ucTreeCanvas.Refresh();
            }

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// Moves the node and its subtree out of its parent. The block is placed right after the
        /// parent's whole subtree, and each moved node's depth drops by one, so the node becomes
        /// the parent's next sibling. A node with no shallower node before it stays where it is.
        /// </summary>
        public void MoveToParent(TreeNode3Impl baseTn,
            UcTreeCanvas ucTreeCanvas)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "MoveToParent"
                , log_ReportsT
            );
            #endregion テスト情報
            Int32 index = Nodes.IndexOf(baseTn);
            System.Console.WriteLine("MoveParent: [" + baseTn.Text + "]=[" + index + "]");
            TreeNode3Impl parentTn = null;
            for (Int32 i = index - 1; 0 <= i; i--)
            {
                TreeNode3Impl tn = Nodes[i];
                if (tn.Tree < baseTn.Tree)
                {
                    parentTn = tn;
                    break;
                }
            }
            if (null == parentTn)
            {
            }
            else
            {
                // 削除する要素群
                List<TreeNode3Impl> moveTnL =
                    new List<TreeNode3Impl>();
                if (0 > index)
                {
                }
                else
                {
                    Int32 tree = baseTn.Tree;
                    moveTnL.Add(baseTn);
                    for (Int32 i = index + 1; i < Nodes.Count; i++)
                    {
                        if (tree < Nodes[i].Tree)
                        {
                            moveTnL.Add(Nodes[i]);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // 削除実行
                foreach (TreeNode3Impl moveTn in moveTnL)
                {
                    Nodes.Remove(moveTn);
                }
                // 次の親の要素群を探す。
                TreeNode3Impl nextParentTn = null;
                // Example: for P1,A2,B3,C2,Q1, moving A removes A and B. Q is the first node after
                // P at depth 1 or less, and inserting before it gives P,C,A,B with A at depth 1
                // and B at depth 2, followed by Q.
                Int32 parentTnIndex = Nodes.IndexOf(parentTn);
                // The first node at the parent's depth or shallower ends the parent's subtree.
                for (Int32 i = parentTnIndex + 1; i < Nodes.Count; i++)
                {
                    if (Nodes[i].Tree <= parentTn.Tree)
                    {
                        nextParentTn = Nodes[i];
                        break;
                    }
                }

                // 次の親の次に挿入する。
                Int32 insertIndex;
                if (null != nextParentTn)
                {
                    Int32 nextParentTnIndex = Nodes.IndexOf(nextParentTn);
                    System.Console.WriteLine("MoveParent: [" + nextParentTn.Text + "]=[" + nextParentTnIndex + "]");
                    insertIndex = nextParentTnIndex;
                }
                else
                {
                    // When no such node exists, the parent's subtree runs to the end of the list,
                    // so the block is appended.
                    insertIndex = Nodes.Count;
                }

                Int32 i2 = insertIndex;
                foreach (TreeNode3Impl moveTn in moveTnL)
                {
                    Nodes.Insert(i2, moveTn);
                    // Each depth drops by one after insertion, so the depths inside the block stay
                    // the same relative to each other.
                    moveTn.SetTree(moveTn.Tree - 1);
                    i2++;
                }

                SetKeyboardPointedNode(baseTn, false);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                RefreshByKeyboardPointed(this.KeyboardPointedNode);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                ucTreeCanvas.Refresh();
            }

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// Nests the node under the sibling just above it by raising the depth of the node and its
        /// subtree by one. Nothing moves within the list.
        /// </summary>
        public void MoveToChild(TreeNode3Impl baseTn,
            UcTreeCanvas ucTreeCanvas)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "MoveToChild"
                , log_ReportsT
            );
            #endregion テスト情報

            Int32 index = Nodes.IndexOf(baseTn);
            // Nothing happens for the first node, for a node not in the list (index -1), or when
            // the previous entry is the node's parent, which means it has no elder sibling to nest
            // under. In these cases there is no refresh either.
            if (index < 1)
            {
            }
            else if (Nodes[index - 1].Tree < baseTn.Tree)
            {
            }
            else
            {
                // 削除する要素群
                List<TreeNode3Impl> moveTnL =
                    new List<TreeNode3Impl>();
                if (0 <= index)
                {
                    Int32 tree = baseTn.Tree;
                    moveTnL.Add(baseTn);
                    for (Int32 i = index + 1; i < Nodes.Count; i++)
                    {
                        if (tree < Nodes[i].Tree)
                        {
                            moveTnL.Add(Nodes[i]);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // 移動も
                foreach (TreeNode3Impl tn in moveTnL)
                {
                    // Example: for A1,B2,C1, moving C gives depths 1,2,2, so C becomes A's last
                    // child, after B.
                    tn.SetTree(tn.Tree + 1);
                }

                SetKeyboardPointedNode(baseTn, false);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                RefreshByKeyboardPointed(this.KeyboardPointedNode);
                RefreshCoordinate(ucTreeCanvas, log_ReportsT);
                ucTreeCanvas.Refresh();
            }


            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// キーボードポインティング状態のノードを取得する。
        /// </summary>
        public TreeNode3Impl KeyboardPointedNode
        {
            // Returns the first keyboard-pointed node in list order, hidden nodes included, or
            // null when none is pointed.
            get
            {
                TreeNode3Impl tn2 = null;
                ForEachAll(delegate(TreeNode3Impl tn, ref Boolean isBreak)
                {
                    if (tn.IsKeyboardPointed)
                    {
                        tn2 = tn;
                        isBreak = true;
                    }
                });
                return tn2;
            }
        }

        /// <summary>
        /// Returns null when index is the last position or beyond. An index of -1 returns the first
        /// node when the list is not empty.
        /// </summary>
        public TreeNode3Impl GetNextNode(Int32 index)
        {
            TreeNode3Impl ret;
            if (index + 1 < Nodes.Count)
            {
                ret = Nodes[index + 1];
            }
            else
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Returns every highlighted node in list order, hidden ones included. The navigation
        /// methods act only on the first.
        /// </summary>
        public List<TreeNode3Impl> GetHighlightNodes()
        {
            List<TreeNode3Impl> result = new List<TreeNode3Impl>();
            ForEachAll(delegate(TreeNode3Impl tn, ref Boolean isBreak)
            {
                if (tn.IsHighlight)
                {
                    result.Add(tn);
                }

            });
            return result;
        }

        /// <summary>
        /// tn3をキーボードポインティング状態にします。
        /// 他の、キーボードポインティング状態は解除します。
        /// </summary>
        public Boolean SetKeyboardPointedNode(TreeNode3Impl tn3, Boolean skipNull)
        {
            // Passing null with skipNull false clears every pointer. With skipNull true a null
            // request changes nothing, which keeps the old pointer when the wheel turns over no
            // row. A node not in the list also clears every pointer, since no node matches it.
            Boolean isUpdate = false;
            if (null != tn3 || !skipNull)
            {
                ForEachAll(delegate(TreeNode3Impl tn, ref Boolean isBreak)
                {
                    if (tn == tn3)
                    {
                        if (!tn.IsKeyboardPointed)
                        {
                            // isUpdate is set only for real flag changes, so the result tells
                            // whether any node's state moved.
                            isUpdate = true;
                            tn.IsKeyboardPointed = true;
                        }
                    }
                    else
                    {
                        if (tn.IsKeyboardPointed)
                        {
                            isUpdate = true;
                            tn.IsKeyboardPointed = false;
                        }
                    }
                });
            }
            return isUpdate;
        }

        /// <summary>
        /// Visits the nodes not hidden by a collapsed ancestor, in list order, and the callback
        /// sets its ref flag to stop early. The callback must not add or remove nodes, since the
        /// list is walked with foreach.
        /// </summary>
        public void ForEachAppear(DELEGATE_TreeNodes dlgt1)
        {
            Boolean isBreak = false;
            foreach (TreeNode3Impl tn in Nodes)
            {
                if (!tn.IsHiddenUnexpanded)
                {
                    dlgt1(tn, ref isBreak);
                    if (isBreak)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same as ForEachAppear, but hidden nodes are visited too.
        /// </summary>
        public void ForEachAll(DELEGATE_TreeNodes dlgt1)
        {
            Boolean isBreak = false;
            foreach (TreeNode3Impl tn in Nodes)
            {
                dlgt1(tn, ref isBreak);
                if (isBreak)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the whole layout from scratch. It stores row rectangles stacked by visible
        /// row, icon and title positions indented by depth, expander boxes, tree-line points with
        /// the scroll offset already applied, scroll sizes and the cursor frame. It must run after
        /// any change to Nodes, depths, hide flags, icons or the scroll offset, because OnPaint and
        /// the hit tests only read these stored values.
        /// </summary>
        public void RefreshCoordinate(UserControl uc, Log_Reports log_Reports)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "RefreshCoordinate"
                , log_Reports
            );
            #endregion テスト情報

            // 表示可能領域全体の幅。
            ListWidth = uc.Width - Scrollpane.VScrollbar.Bold;

            // 表示データのサイズ
            Int32 maxDataW = 0, maxDataH = 0;


            #region タイトルと、タイトル・データ間
            // maxDataH is the running Y of the next visible row. A hidden row gets the same Y as
            // the next visible one and adds no height, so a collapsed subtree takes no vertical
            // space.
            for (Int32 i = 0; i < Nodes.Count; i++)
            {
                TreeNode3Impl tn = Nodes[i];

                // テキストの長さを調べる。
                Size textSz = TextRenderer.MeasureText(tn.Text,
                    tn.NodeFont);

                Int32 textSzH;
                if (textSz.Height < 8) //アイコンの丈は8画素。
                {
                    textSzH = 8;
                }
                else
                {
                    textSzH = textSz.Height;
                }
                Int32 iconSzH;
                // An icon counts only when the node's ListiconPng matches a loaded file name.
                // Otherwise it is treated as 0 high and, below, 0 wide.
                if (ImageList2.ImageMap.ContainsKey(tn.ListiconPng))
                {
                    iconSzH = ImageList2.ImageMap[tn.ListiconPng].Height;
                }
                else
                {
                    iconSzH = 0;
                }
                Int32 textY, iconY;
                // The row is as tall as the taller of text and icon, and the shorter one is
                // centered in it. Example: text 12 high and icon 16 high at row Y 40 give iconY 40
                // and textY 40 + 8 - 6 = 42, in a 16-high row.
                if (iconSzH < textSzH)
                {
                    iconY = (textSzH / 2) - (iconSzH / 2) + maxDataH;
                    textY = maxDataH;

                    // The row rectangle starts at X 0 and spans the full ListWidth.
                    tn.SetBounds2(new Rectangle(0, maxDataH, ListWidth, textSzH));
                }
                else
                {
                    iconY = maxDataH;
                    textY = (iconSzH / 2) - (textSzH / 2) + maxDataH;

                    tn.SetBounds2(new Rectangle(0, maxDataH, ListWidth, iconSzH));
                }

                // Each depth level indents by 20 pixels, so depth 1 starts at X 20. That leaves
                // room on the left for the expander box and the tree-line elbow, which are placed
                // 10 pixels before the icon.
                Int32 x2 = tn.Tree * 20;
                // Hidden rows get empty icon and title rectangles.
                if (tn.IsHiddenUnexpanded)
                {
                    tn.SetIconBounds(new Rectangle());
                }
                else if (ImageList2.ImageMap.ContainsKey(tn.ListiconPng))
                {
                    tn.SetIconBounds(new Rectangle(x2, iconY,
                        ImageList2.ImageMap[tn.ListiconPng].Width,
                        ImageList2.ImageMap[tn.ListiconPng].
                        Height));
                }
                else
                {
                    // 画像は未定義。
                    tn.SetIconBounds(new Rectangle(x2, iconY, 0, 0));
                }
                // テキストをタイトルとして表示
                if (tn.IsHiddenUnexpanded)
                {
                    tn.SetTitleBounds(new Rectangle());
                }
                else
                {
                    // The title starts right after the icon; with no icon it starts at the indent.
                    tn.SetTitleBounds(new Rectangle(
                        x2 + tn.IconBounds.Width,
                        textY,
                        textSz.Width,
                        textSz.Height));
                }

                // 表示上の最大幅を計算する。
                if (maxDataW < tn.TitleBounds.X + textSz.Width)
                {
                    // maxDataW is taken over every node, hidden ones included, and becomes the
                    // content width used for horizontal scrolling.
                    maxDataW = tn.TitleBounds.X + textSz.Width;
                }

                // 表示上の最大高さを計算する。
                if (!tn.IsHiddenUnexpanded)
                {
                    maxDataH += tn.DataBounds.Height;
                }
            }
            #endregion タイトルと、タイトル・データ間

            #region 視野に無いものを視野の外に持っていく。
            for (Int32 i = 0; i < Nodes.Count; i++)
            {
                TreeNode3Impl tn = Nodes[i];
                // A row whose bottom lies above the view's top gets a zero-width icon rectangle
                // pinned at the view's top, with a height of minus half its icon's height. This
                // runs before the tree lines are computed, so lines that start at such a row's
                // icon begin near the top edge of the view.
                if (this.Scrollpane.ViewBounds.Y <=
                    tn.DataBounds.Y + tn.DataBounds.Height)
                {
                    continue;
                }

                // 画面外なら、
                Int32 outIconH = 0;
                if (ImageList2.ImageMap.ContainsKey(tn.ListiconPng))
                {
                    outIconH = ImageList2.ImageMap[tn.ListiconPng].Height;
                }
                tn.SetIconBounds(new Rectangle(0, this.Scrollpane.ViewBounds.Y,
                    0, -outIconH / 2));
            }
            #endregion 視野に無いものを視野の外に持っていく。

            #region 展開閉リボンの位置を決める。
            // A node gets a 10 by 10 expander only when the next node is deeper. The box is
            // centered 10 pixels left of the icon and on the row's middle. Example: at depth 1
            // (icon X 20), a row at Y 0 with height 16 gets a box at (5, 3).
            TreeNode3Impl prevTn = null;
            for (Int32 i = 0; i < Nodes.Count; i++)
            {
                TreeNode3Impl tn = Nodes[i];

                #region 展開閉リボンの位置を決める。
                if (i + 1 < Nodes.Count &&
                    tn.Tree < Nodes[i + 1].Tree)
                {
                    // Hidden parents get an empty box, and OnPaint draws no expander for an empty
                    // box.
                    if (tn.IsHiddenUnexpanded)
                    {
                        tn.SetExpandedBounds(new Rectangle());
                    }
                    else
                    {
                        Int32 w = 10;
                        Int32 h = 10;
                        tn.SetExpandedBounds(new Rectangle(
                            tn.IconBounds.X - 10 - (w / 2),
                            tn.DataBounds.Y + tn.DataBounds.Height / 2 - (h / 2),
                            w, h));
                    }

                    if (null != prevTn && tn.Tree <= prevTn.Tree)
                    {
                        prevTn.SetExpandedBounds(new Rectangle());
                    }
                }
                else
                {
                    tn.SetExpandedBounds(new Rectangle());
                }
                #endregion 展開閉リボンの位置を決める。

                prevTn = tn;
            }
            #endregion 展開閉リボンの位置を決める。

            // スクロールパネルの作業データをリフレッシュする。
            Scrollpane.SetClientareaSize(uc.ClientSize);
            // The content height used for scrolling counts visible rows only, read back from the
            // row rectangles just stored. The client size is set first so the slider computation
            // has it.
            Int32 appearDataH = 0;
            ForEachAppear(delegate(TreeNode3Impl tn4, ref Boolean isBreak4)
            {
                appearDataH += tn4.DataBounds.Height;
            });
            this.SetAppearDataSize(new Size(maxDataW, appearDataH));
            Scrollpane.SetSliderboxBy(this.AppearDataSize);

            #region 枠線を引く準備をする。
            // 枠線を引く準備をする。
            //----------
            List<TreeNode3Impl> hierarchyNodeL = new List<TreeNode3Impl>();
            // hierarchyNodeL is indexed by depth. For each depth on the current path it holds the
            // latest node seen there, and slot 0 is a null placeholder.
            hierarchyNodeL.Add(null);
            for (Int32 i = 0; i < Nodes.Count; i++)
            {
                TreeNode3Impl tn = Nodes[i];
                // The points are reset on every layout, so no line from an earlier layout
                // survives. Point.Empty is the no-line marker that OnPaint checks.
                tn.TreelineDestination = Point.Empty;
                tn.TreelineDestination2 = Point.Empty;
                tn.TreelineDestination3 = Point.Empty;
                // The first node gets only a short horizontal line, from X 10 to its icon, at the
                // row's middle.
                if (0 == i)
                {
                    tn.TreelineDestination = new Point(
                        10 - Scrollpane.ViewBounds.X,
                        tn.DataBounds.Y - Scrollpane.ViewBounds.Y +
                        (tn.DataBounds.Height / 2));
                    tn.TreelineDestination2 = new Point(
                        tn.IconBounds.X - Scrollpane.ViewBounds.X,
                        tn.DataBounds.Y - Scrollpane.ViewBounds.Y +
                        (tn.DataBounds.Height / 2));
                }
                else if (tn.Tree < hierarchyNodeL.Count &&
                    null != hierarchyNodeL[tn.Tree])
                {
                    // When a node has an earlier sibling (its depth slot is still filled), its
                    // vertical line runs from the sibling's icon middle plus half the sibling's
                    // expander height down to this row's middle. A horizontal segment then runs to
                    // the icon.
                    tn.TreelineDestination = new Point(
                        (tn.IconBounds.X - Scrollpane.ViewBounds.X) - 10,
                        (hierarchyNodeL[tn.Tree].IconBounds.Y - Scrollpane.ViewBounds.Y) +
                        (hierarchyNodeL[tn.Tree].IconBounds.Height / 2) +
                        (hierarchyNodeL[tn.Tree].ExpandedBounds.Height / 2));
                    tn.TreelineDestination2 = new Point(
                        (tn.IconBounds.X - Scrollpane.ViewBounds.X) - 10,
                        tn.DataBounds.Y - Scrollpane.ViewBounds.Y +
                        (tn.DataBounds.Height / 2));
                    tn.TreelineDestination3 = new Point(
                        tn.IconBounds.X - Scrollpane.ViewBounds.X,
                        tn.DataBounds.Y - Scrollpane.ViewBounds.Y +
                        (tn.DataBounds.Height / 2));
                }
                else
                {
                    // A first child starts its vertical line at the bottom of the parent's icon,
                    // one slot up. When no parent is recorded, the line starts at Y 0.
                    if (hierarchyNodeL.Count <= (tn.Tree - 1) ||
                         null == hierarchyNodeL[tn.Tree - 1])
                    {
                        tn.TreelineDestination = new Point(
                           (tn.IconBounds.X - Scrollpane.ViewBounds.X) - 10,
                           0);
                    }
                    else
                    {
                        tn.TreelineDestination = new Point(
                           (tn.IconBounds.X - Scrollpane.ViewBounds.X) - 10,
                           (hierarchyNodeL[tn.Tree - 1].IconBounds.Y - Scrollpane.ViewBounds.Y) +
                           hierarchyNodeL[tn.Tree - 1].IconBounds.Height);
                    }
                    tn.TreelineDestination2 = new Point(
                        (tn.IconBounds.X - Scrollpane.ViewBounds.X) - 10,
                        tn.DataBounds.Y - Scrollpane.ViewBounds.Y +
                        (tn.DataBounds.Height / 2));
                    tn.TreelineDestination3 = new Point(
                        tn.IconBounds.X - Scrollpane.ViewBounds.X,
                        tn.DataBounds.Y - Scrollpane.ViewBounds.Y +
                        (tn.DataBounds.Height / 2));
                }

                // The list grows to Tree + 2 entries, then everything deeper than this node is
                // dropped. After a subtree ends, a later sibling therefore still finds its elder
                // sibling. Example: A1,B2,C1 leaves [null,A], then [null,A,B]; C finds A in slot
                // 1, and the list becomes [null,C].
                if (hierarchyNodeL.Count < tn.Tree + 1)
                {
                    while ((hierarchyNodeL.Count <= (tn.Tree + 1)))
                    {
                        hierarchyNodeL.Add(null);
                    }
                }

                hierarchyNodeL[tn.Tree] = tn;
                while (tn.Tree + 1 < hierarchyNodeL.Count)
                {
                    hierarchyNodeL.RemoveAt(tn.Tree + 1);
                }
            }
            //----------
            ForEachAppear(delegate(TreeNode3Impl tn, ref Boolean isBreak2)
            {
                // The hovered row's frames are rebuilt from the new layout, so they follow a row
                // that moved. Heights are reduced by 1 because DrawRectangle outlines one pixel
                // more than the given height.
                if (tn.MousePointed == ListitemPart.IconSide ||
                    tn.MousePointed == ListitemPart.TitleSide)
                {
                    MousePointedIconside = new Rectangle(
                        tn.DataBounds.X,
                        tn.DataBounds.Y,
                        tn.TitleBounds.X - tn.DataBounds.X,
                        tn.DataBounds.Height - 1);
                    MousePointedTitleside = new Rectangle(
                        tn.TitleBounds.X,
                        tn.DataBounds.Y,
                        tn.TitleBounds.Width - 3,
                        tn.DataBounds.Height - 1);
                }
            });
            #endregion 枠線を引く準備をする。終

            // スクロールパネルの作業データをリフレッシュする。
            Scrollpane.SetSliderboxBy(this.AppearDataSize);

            #region キーボードポインティングの枠線を引く作業
            TreeNode3Impl keyPointedTn = null;
            Int32 keyPointedTnIndex = -1;
            // The loop does not stop at a match, so when several nodes are pointed the last one
            // gets the frame, while KeyboardPointedNode returns the first. With none pointed, the
            // frame is empty.
            for (Int32 i = 0; i < Nodes.Count; i++)
            {
                TreeNode3Impl tn = Nodes[i];
                if (tn.IsKeyboardPointed)
                {
                    keyPointedTn = tn;
                    keyPointedTnIndex = i;
                }
            }

            // スクロールパネルの作業データをリフレッシュする。
            if (null == keyPointedTn)
            {
                KpCursor.DataBounds = new Rectangle();
            }
            else
            {
                KpCursor.DataBounds = new Rectangle(
                    keyPointedTn.DataBounds.X,
                    keyPointedTn.DataBounds.Y,
                    keyPointedTn.DataBounds.Width,
                    keyPointedTn.DataBounds.Height);
            }
            #endregion キーボードポインティングの枠線を引く作業

            #region テスト情報
            methodT.EndMethod(
                log_Reports
            );
            #endregion テスト情報
        }

        /// <summary>
        /// Scrolls at most one step toward the pointed row. The step is the row height plus the
        /// cursor border: up when the row's top plus the border is above the view, down when its
        /// bottom passes the view height plus the border. A row taller than the view meets both
        /// tests and causes no scroll. The callers here lay out again afterwards, since coordinates
        /// depend on the offset.
        /// </summary>
        public void RefreshByKeyboardPointed(TreeNode3Impl tnKp)
        {
            if (null != tnKp)
            {
                Boolean isUp = false, isDown = false;
                if (tnKp.DataBounds.Y + KpCursor.Bold -
                    Scrollpane.ViewBounds.Y < 0)
                {
                    isUp = true;
                }
                else
                {
                }
                if (Scrollpane.ViewBounds.Height + KpCursor.Bold <
                    tnKp.DataBounds.Y - Scrollpane.ViewBounds.Y +
                    tnKp.DataBounds.Height)
                {
                    isDown = true;
                }
                else
                {
                }

                if (isUp && isDown)
                {
                }
                else if (isUp)
                {
                    // Example: with view Y 100, Bold 2 and a row at Y 90 with height 16, 90 + 2 -
                    // 100 is below 0. The view moves to 100 - 2 - 16 = 82, and the row appears 8
                    // pixels below the top.
                    Scrollpane.SetViewY(
                        Scrollpane.ViewBounds.Y -
                        KpCursor.Bold -
                        tnKp.DataBounds.Height
                    );
                }
                else if (isDown)
                {
                    // The downward step mirrors the upward one. A row more than one step away
                    // stays partly or fully outside the view after this call.
                    Scrollpane.SetViewY(
                        Scrollpane.ViewBounds.Y +
                        KpCursor.Bold +
                        tnKp.DataBounds.Height
                    );
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Paints from the stored layout, subtracting the scroll offsets to turn content
        /// coordinates into control coordinates. The order is row backgrounds, tree lines, icons,
        /// hover frames, titles and expanders, then the cursor frame, the drop bar, the scroll pane
        /// and the focus frame, so later items cover earlier ones.
        /// </summary>
        public void OnPaint(object sender, PaintEventArgs e,
            UserControl uc)
        {
            Graphics g = e.Graphics;
            // Rectangle を描くためのペンを作成する。
            Pen pen = new Pen(Color.FromArgb(255, 109, 109, 109), 1);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            Font fontExpand = new Font("MS UI Gothic",
                8, FontStyle.Bold);

            List<TreeNode3Impl> hierarchyNodeL = new List<TreeNode3Impl>();
            hierarchyNodeL.Add(null);
            TreeNode3Impl mousePointedTn = null;
            for (Int32 i = 0; i < Nodes.Count; i++)
            {
                TreeNode3Impl tn = Nodes[i];


                if (tn.IsHiddenUnexpanded)
                {
                    // たたまれてて、表示していないよ。
                }
                else
                {
                    // Rows whose bottom lies above the view are skipped. Rows below the view are
                    // still drawn and fall outside the control's visible area.
                    if (Scrollpane.ViewBounds.Y >
                        tn.DataBounds.Y + tn.DataBounds.Height)
                    {
                        // 画面外だから描画不要。
                    }
                    else
                    {
                        //-----
                        // 画面内だから描画する。

                        // ポインティングしているか。
                        if (tn.IsHighlight)
                        {
                            // A highlighted row gets a red band across the full client width, and
                            // its title is drawn in white further down.
                            g.FillRectangle(Brushes.Red, new Rectangle(
                                0, tn.DataBounds.Y - Scrollpane.ViewBounds.Y,
                                uc.ClientSize.Width, tn.DataBounds.Height));
                        }
                        else
                        {
                            g.FillRectangle(new SolidBrush(tn.BackColor), new Rectangle(
                                0, tn.DataBounds.Y - Scrollpane.ViewBounds.Y,
                                uc.ClientSize.Width, tn.DataBounds.Height));
                        }

                        // 枠線を引く。
                        if (Point.Empty != tn.TreelineDestination &&
                            Point.Empty != tn.TreelineDestination2)
                        {
                            // Tree-line points were stored with the scroll offset already applied,
                            // so they are drawn as they are. A Point.Empty at either end skips
                            // that segment.
                            g.DrawLine(pen, tn.TreelineDestination,
                                tn.TreelineDestination2);
                        }
                        if (Point.Empty != tn.TreelineDestination2 &&
                            Point.Empty != tn.TreelineDestination3)
                        {
                            g.DrawLine(pen, tn.TreelineDestination2,
                                tn.TreelineDestination3);
                        }

                        // アイコンのイメージを指定して、
                        // テキスト描画を実装
                        // ----------
                        #region アイコン表示
                        if (0 < ImageList2.ImageMap.Count)
                        {
                            // Icons are looked up only when at least one image was loaded. A
                            // missing key leaves the row without an icon and writes the loaded
                            // keys to the console, and a failure while drawing is caught so
                            // painting goes on with the next row.
                            Image listIcon;
                            try
                            {
                                if (ImageList2.ImageMap.ContainsKey(tn.ListiconPng))
                                {
                                    listIcon = ImageList2.ImageMap[tn.ListiconPng];
                                }
                                else
                                {
                                    listIcon = null;

                                    System.Console.WriteLine("リストアイコンがない [" + tn.ListiconPng + "]");
                                    System.Console.WriteLine("画像リスト2の画像数=[" + ImageList2.ImageMap.Count + "]");
                                    {
                                        Int32 i2 = 0;
                                        foreach(KeyValuePair<string, Image> pair in ImageList2.ImageMap)
                                        {
                                            System.Console.WriteLine("("+i2+"){" + pair.Key + "}");
                                            i2++;
                                        }
                                    }

                                }
                            }
                            catch (Exception e2)
                            {
                                listIcon = null;
                                System.Console.WriteLine("エラーA=[" + e2.Message + "]");
                            }

                            if (null != listIcon)
                            {
                                try
                                {
                                    g.DrawImage(listIcon,
                                        new Point(
                                            tn.IconBounds.X - Scrollpane.ViewBounds.X,
                                            tn.IconBounds.Y - Scrollpane.ViewBounds.Y));
                                }
                                catch (Exception e3)
                                {
                                    // 表示に失敗しても無視。
                                    System.Console.WriteLine("エラーB=[" + e3.Message + "]");
                                }
                            }
                        }
                        else
                        {
                            System.Console.WriteLine("画像数=[" + ImageList2.ImageMap.Count + "]");
                        }
                        #endregion // アイコンを表示する。

                        #region ポインティングしたタイトル／アイコン範囲を指示する。
                        // The green frame uses the rectangles recomputed for the hovered row. The
                        // hovered node is remembered so its title width can size the drop bar.
                        if(tn.MousePointed == ListitemPart.IconSide)
                        {
                            g.DrawRectangle(Pens.Green,
                                new Rectangle(
                                    MousePointedIconside.X - Scrollpane.ViewBounds.X,
                                    MousePointedIconside.Y - Scrollpane.ViewBounds.Y,
                                    MousePointedIconside.Width,
                                    MousePointedIconside.Height)
                            );
                            mousePointedTn = tn;
                        } else if (tn.MousePointed == ListitemPart.TitleSide)
                        {
                            g.DrawRectangle(Pens.Green,
                                new Rectangle(
                                    MousePointedTitleside.X - Scrollpane.ViewBounds.X,
                                    MousePointedTitleside.Y - Scrollpane.ViewBounds.Y,
                                    MousePointedTitleside.Width,
                                    MousePointedTitleside.Height)
                            );
                            mousePointedTn = tn;
                        }
                        else
                        {
                        }
                        #endregion

                        // タイトルをテキスト表示
                        Brush b;
                        // Unless the row is highlighted, a new SolidBrush is made from the node's
                        // ForeColor.
                        if (tn.IsHighlight)
                        {
                            b = Brushes.White;
                        } else
                        {
                            b = new SolidBrush(tn.ForeColor);
                        }
                        g.DrawString(tn.Text, tn.NodeFont, b,
                            new Point(
                                tn.TitleBounds.X - Scrollpane.ViewBounds.X,
                                tn.TitleBounds.Y - Scrollpane.ViewBounds.Y));

                        //-----
                    }

                    // 一つ要素を描いたら、
                    // 描いた要素の階層情報などを更新する。
                    if (hierarchyNodeL.Count < tn.Tree + 1)
                    {
                        while ((hierarchyNodeL.Count <= (tn.Tree + 1)))
                        {
                            hierarchyNodeL.Add(null);
                        }
                    }

                    hierarchyNodeL[tn.Tree] = tn;
                    while (tn.Tree + 1 < hierarchyNodeL.Count)
                    {
                        hierarchyNodeL.RemoveAt(tn.Tree + 1);
                    }


                    #region 展開リボン表示
                    // Expanders are drawn for any visible parent row, including one above the
                    // view: '-' when expanded and '+' when collapsed, on a white box. An empty
                    // ExpandedBounds draws nothing.
                    if (i + 1 < Nodes.Count &&
                        tn.Tree < Nodes[i + 1].Tree)
                    {
                        if (tn.IsExpanded)
                        {
                            if (0 < tn.ExpandedBounds.Width &&
                                0 < tn.ExpandedBounds.Height)
                            {
                                g.FillRectangle(Brushes.White, new Rectangle(
                                    tn.ExpandedBounds.X - Scrollpane.ViewBounds.X,
                                    tn.ExpandedBounds.Y - Scrollpane.ViewBounds.Y,
                                    tn.ExpandedBounds.Width, tn.ExpandedBounds.Height));
                                g.DrawString("-", fontExpand, Brushes.Black, new Point(
                                    tn.ExpandedBounds.X - Scrollpane.ViewBounds.X,
                                    tn.ExpandedBounds.Y - Scrollpane.ViewBounds.Y));
                            }
                        }
                        else
                        {
                            if (0 < tn.ExpandedBounds.Width &&
                                0 < tn.ExpandedBounds.Height)
                            {
                                g.FillRectangle(Brushes.White, new Rectangle(
                                    tn.ExpandedBounds.X - Scrollpane.ViewBounds.X,
                                    tn.ExpandedBounds.Y - Scrollpane.ViewBounds.Y,
                                    tn.ExpandedBounds.Width, tn.ExpandedBounds.Height));
                                g.DrawString("+", fontExpand, Brushes.Black, new Point(
                                    tn.ExpandedBounds.X - Scrollpane.ViewBounds.X,
                                    tn.ExpandedBounds.Y - Scrollpane.ViewBounds.Y));
                            }
                        }
                    }
                    else
                    {
                    }
                    #endregion 展開リボン表示
                }
            }

            #region キーボードポインティングの枠線を引く作業
            // The cursor frame is painted from the bounds that RefreshCoordinate copied into
            // KpCursor.
            KpCursor.Paint(g, Scrollpane.ViewBounds);
            #endregion キーボードポインティングの枠線を引く作業

            // 挿入の表示作業
            if (InsertbarLoc.X != 0 && InsertbarLoc.Y != 0)
            {
                // 引く枠線の長さを測る。
                Int32 barLength = 100;
                // The bar is as long as the hovered row's title, or 100 pixels when no in-view row
                // is hovered.
                if (null != mousePointedTn)
                {
                    barLength = mousePointedTn.TitleBounds.Width;
                }
                // The label and the bar are each drawn three times: two black copies shifted by a
                // pixel or two, then a red copy on top, so the red shows a dark edge. The label
                // starts 40 pixels left of the bar.
                Int32 labelShiftY = -4;
                // 見栄えの関係で、文字は下にずらして
                g.DrawString("ドロップ", fontExpand, Brushes.Black, new Point(
                            InsertbarLoc.X - Scrollpane.ViewBounds.X - 40 + 1,
                            InsertbarLoc.Y - Scrollpane.ViewBounds.Y + 2 + labelShiftY));
                g.DrawString("ドロップ", fontExpand, Brushes.Black, new Point(
                            InsertbarLoc.X - Scrollpane.ViewBounds.X - 40 - 1,
                            InsertbarLoc.Y - Scrollpane.ViewBounds.Y - 1 + labelShiftY));
                g.DrawString("ドロップ", fontExpand, Brushes.Red, new Point(
                            InsertbarLoc.X - Scrollpane.ViewBounds.X - 40,
                            InsertbarLoc.Y - Scrollpane.ViewBounds.Y + labelShiftY));
                g.DrawLine(new Pen(Color.Black, 4),
                    new Point(
                        InsertbarLoc.X - Scrollpane.ViewBounds.X + 1,
                        InsertbarLoc.Y - Scrollpane.ViewBounds.Y + 4),
                    new Point(
                        InsertbarLoc.X - Scrollpane.ViewBounds.X + 1 +
                        barLength,
                        InsertbarLoc.Y - Scrollpane.ViewBounds.Y + 4)
                );
                g.DrawLine(new Pen(Color.Black, 4),
                    new Point(
                        InsertbarLoc.X - Scrollpane.ViewBounds.X - 1,
                        InsertbarLoc.Y - Scrollpane.ViewBounds.Y - 1),
                    new Point(
                        InsertbarLoc.X - Scrollpane.ViewBounds.X - 1 +
                        barLength,
                        InsertbarLoc.Y - Scrollpane.ViewBounds.Y - 1)
                );
                g.DrawLine(new Pen(Color.Red, 4),
                    new Point(
                        InsertbarLoc.X - Scrollpane.ViewBounds.X,
                        InsertbarLoc.Y - Scrollpane.ViewBounds.Y),
                    new Point(
                        InsertbarLoc.X - Scrollpane.ViewBounds.X + barLength,
                        InsertbarLoc.Y - Scrollpane.ViewBounds.Y)
                );
            }


            // スクロールパネルを更新する。
            Scrollpane.OnPaint(sender, e, uc);

            // フォーカスしていれば、フォーカスを示す。
            if (uc.Focused)
            {
                // A half-transparent 4-pixel frame just inside the edges shows that the control
                // has keyboard focus.
                g.DrawRectangle(
                    new Pen(Color.FromArgb(128,0,0,255), 4),
                    2,
                    2,
                    uc.ClientSize.Width - 4,
                    uc.ClientSize.Height - 4);
            }
        }

        /// <summary>
        /// Hooks the mouse wheel, loads the list icons and runs a first layout.
        /// </summary>
        public void OnLoad(object sender, EventArgs e, UserControl uc)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                  , this
                  , "OnLoad"
                  , log_ReportsT
            );
            #endregion テスト情報

            // The handler passes this same control to OnMouseWheel, so wheel scrolling works with
            // this control's size.
            uc.MouseWheel += delegate(object sender2, MouseEventArgs e2)
            {
                this.OnMouseWheel(sender2, e2, uc);
            };

            {
                String[] listIconPathAry = null;
                // A missing folder leaves the image map empty. Rows then get no icons, and OnPaint
                // writes the image count to the console.
                if (System.IO.Directory.Exists(this.ListiconFolder))
                {
                    listIconPathAry =
                        System.IO.Directory.GetFiles(this.ListiconFolder,
                        "*.png");
                }

                if (null != listIconPathAry)
                {
                    for (Int32 i=0; i < listIconPathAry.Length; i++)
                    {
                        Image listIcon = Image.FromFile(listIconPathAry[i]);
                        // Keys are bare file names, which is what each node's ListiconPng must
                        // match.
                        this.ImageList2.ImageMap.Add(
                            System.IO.Path.GetFileName(listIconPathAry[i]),
                            listIcon);
                    }
                }
            }

            this.RefreshCoordinate(uc, log_ReportsT);

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// Handles left presses only. Scrollbar arrows and the bars themselves scroll the view. A
        /// press elsewhere records a possible drag start and acts on the row that OnMouseMove last
        /// marked as hovered: it selects the row and, on the icon side, toggles its expansion. Any
        /// change is laid out and repainted at the end.
        /// </summary>
        public void OnMouseDown(object sender, MouseEventArgs e,
            UserControl uc)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "OnMouseDown"
                , log_ReportsT
            );
            #endregion テスト情報

            Boolean isRefresh1 = false, isRefresh2 = false, isBarClicked = false;
            if (e.Button == MouseButtons.Left)
            {
                #region 上矢印ボタン。
                // The up arrow first aligns a row cut off at the top. It finds the row at the
                // view's top edge, or just below the cursor border, and scrolls by the hidden part
                // of it; when the top row is already aligned, it scrolls by the height of the row
                // above. Once the offset is at -Bold or below, no step is computed.
                if (Scrollpane.VScrollbar.UpBtnBounds.Contains(e.Location))
                {
                    isBarClicked = true;

                    // 0が上端
                    Int32 scrollSize2 = 0;
                    TreeNode3Impl tn = GetItemAtMousePoint(new Point(0, 0));
                    if (null == tn)
                    {
                        tn = GetItemAtMousePoint(new Point(0, KpCursor.Bold));
                    }
                    if (null != tn)
                    {
                        if (-KpCursor.Bold < Scrollpane.ViewBounds.Y)
                        {
                            // まずは、項目にかかる枠線の太さ分、移動量を変更する。
                            scrollSize2 = Scrollpane.ViewBounds.Y -
                                tn.DataBounds.Y;
                            // それでも変更されなければ、
                            // 一つ上の項目の大きさに合わせる。
                            if (0 == scrollSize2)
                            {
                                // Example: with 16-pixel rows and view Y 30, the row at Y 16 holds
                                // the top pixel, so the view moves by 14 to 16. On the next press
                                // the top row is aligned, the row at Y 0 holds pixel -1, and the
                                // view moves by 16 to 0.
                                TreeNode3Impl aboveTn = GetItemAtMousePoint(
                                    new Point(0, -1));
                                if (null != aboveTn)
                                {
                                    scrollSize2 = aboveTn.DataBounds.Height;
                                }
                            }
                        }
                    }

                    if (Scrollpane.SetViewY(
                        Scrollpane.ViewBounds.Y - scrollSize2
                    ))
                    {
                        isRefresh1 = true;

                        isRefresh2 = true;
                    }
                }
                #endregion

                #region 下矢印ボタン。
                // The down arrow scrolls by the part of the bottom row that hangs below the client
                // area, or by the next row's height when the bottom row ends exactly at the edge.
                // Example: client height 100, view Y 0 and 16-pixel rows put pixel 99 in the row
                // at Y 96, which overhangs by 96 + 16 - 100 = 12, so the view moves to 12.
                if (Scrollpane.VScrollbar.DownBtnBounds.Contains(e.Location))
                {
                    isBarClicked = true;

                    // 下端を見つける。
                    Int32 scrollSize2 = 0;
                    TreeNode3Impl tn = GetItemAtMousePoint(
                        new Point(0, uc.ClientSize.Height - 1));
                    if (null != tn)
                    {
                        scrollSize2 = tn.DataBounds.Y - Scrollpane.ViewBounds.Y +
                            tn.DataBounds.Height - uc.ClientSize.Height;
                        if (0 == scrollSize2)
                        {
                            TreeNode3Impl belowTn = GetItemAtMousePoint(
                                new Point(0, uc.ClientSize.Height));
                            if (null != belowTn)
                            {
                                scrollSize2 = belowTn.DataBounds.Height;
                            }
                        }
                    }
                    if (Scrollpane.SetViewY(
                        Scrollpane.ViewBounds.Y + scrollSize2
                    ))
                    {
                        isRefresh1 = true;

                        isRefresh2 = true;
                    }
                }
                #endregion

                #region 左矢印ボタン。
                // The left and right arrows scroll by 20 pixels, clamped at 0 on the left and at
                // the content width minus the view width on the right.
                if (Scrollpane.HScrollbar.UpBtnBounds.Contains(e.Location))
                {
                    isBarClicked = true;

                    Int32 scrollSize2 = -20;
                    Int32 scrollsize_temp = Scrollpane.ViewBounds.X + scrollSize2;
                    if (scrollsize_temp < 0)
                    {
                        scrollsize_temp = 0;
                    }
                    if (Scrollpane.SetViewX(
                        scrollsize_temp
                    ))
                    {
                        isRefresh1 = true;

                        isRefresh2 = true;
                    }
                }
                #endregion

                #region 右矢印ボタン。
                if (Scrollpane.HScrollbar.DownBtnBounds.Contains(e.Location))
                {
                    isBarClicked = true;

                    Int32 scrollSize2 = 20;

                    Int32 scrollsize_temp = Scrollpane.ViewBounds.X + scrollSize2;
                    if (AppearDataSize.Width < scrollsize_temp +
                        Scrollpane.ViewBounds.Width)
                    {
                        scrollsize_temp = AppearDataSize.Width -
                            Scrollpane.ViewBounds.Width;
                    }
                    if (Scrollpane.SetViewX(
                        scrollsize_temp
                    ))
                    {
                        isRefresh1 = true;

                        isRefresh2 = true;
                    }
                }
                #endregion

                Boolean isVScroll;
                // Both scrollbars also get the press and report whether it hit them. Their refresh
                // requests are merged with the ones set above.
                Scrollpane.VScrollbar.OnMouseDown(
                    ref isRefresh1, ref isRefresh2, out isVScroll,
                    Scrollpane, sender, e, uc
                );
                if (isVScroll)
                {
                    isBarClicked = true;
                }

                Boolean isHScroll;
                Scrollpane.HScrollbar.OnMouseDown(
                    ref isRefresh1, ref isRefresh2, out isHScroll,
                    Scrollpane, sender, e, uc
                );
                if (isHScroll)
                {
                    isBarClicked = true;
                }

                if (!isBarClicked)
                {
                    System.Console.WriteLine(this.GetType().Name +
                        "#OnMouseDown:" +
                        "　もし指している項目があれば選択します。" +
                        "　isBarClicked[" + isBarClicked + "]");
                    // The press position becomes the drag source. OnMouseMove shows drop targets
                    // only while both of its coordinates are nonzero.
                    MouseDragSrc = new Point(e.Location.X, e.Location.Y);
                    #region どのアイコンをマウスポインティングしているか探す。
                    TreeNode3Impl expandedTn = null, hiTn = null;
                    // The hovered row comes from the MousePointed flags set by the last
                    // OnMouseMove, not from e.Location. When several rows carry a flag, the last
                    // one visited wins.
                    ForEachAppear(delegate(TreeNode3Impl tn, ref Boolean
                        isBreak)
                    {
                        switch (tn.MousePointed)
                        {
                            case ListitemPart.IconSide:
                                expandedTn = tn;
                                hiTn = tn;
                                break;
                            case ListitemPart.TitleSide:
                                hiTn = tn;
                                break;
                        }
                    });
                    if (null != hiTn)
                    {
                        // Recording the press time sets the cursor's drag state to YesButChillOut.
                        // OnMouseMove needs Yes to show drop targets, and this class itself only
                        // ever assigns No and YesButChillOut.
                        SetNodePressTime1(DateTime.Now);
                        // All pointers are cleared directly, on hidden rows too, and the pressed
                        // row becomes the only pointed one.
                        ForEachAll(delegate(TreeNode3Impl tn2, ref
                            Boolean isBreak3)
                        {
                            tn2.IsKeyboardPointed = false;
                        });
                        hiTn.IsKeyboardPointed = true;
                        isRefresh1 = true;
                        isRefresh2 = true;
                    }
                    if (null != expandedTn)
                    {
                        // 表示非表示をひっくり返す。
                        expandedTn.IsExpanded = !expandedTn.IsExpanded;
                        isRefresh1 = true;
                        isRefresh2 = true;
                        // IsExpanded is flipped first, and then Expand or Collapse applies the new
                        // state to the descendants. Expand shows only direct children, which
                        // matches Collapse having hidden and collapsed every descendant.
                        if (expandedTn.IsExpanded)
                        {
                            Expand(expandedTn, false);
                        }
                        else
                        {
                            Collapse(expandedTn);
                        }
                        isRefresh1 = true;
                        isRefresh2 = true;
                    }
                    #endregion
                }
                else
                {
                    // A press on a scrollbar cancels any drag and hides the drop bar.
                    this.MouseDragSrc = new Point();
                    this.InsertbarLoc = new Point();
                }
            }

            if (isRefresh1)
            {
                RefreshCoordinate(uc, log_ReportsT);
                // After a press off the scroll bars, the view scrolls toward the newly pointed row
                // and is laid out again for the new offset.
                if (!isBarClicked)
                {
                    RefreshByKeyboardPointed(this.KeyboardPointedNode);
                    RefreshCoordinate(uc, log_ReportsT);
                }
            }
            if (isRefresh2)
            {
                uc.Refresh();
            }

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// Updates hover state on every mouse move. The scroll pane handles slider dragging. Unless
        /// a slider is held, the first visible row under the pointer is marked as icon side or
        /// title side and gets its frame rectangles, and during a drag the half of the row under
        /// the pointer picks where the drop bar goes. Layout and repaint always follow.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e,
            UserControl uc)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "OnMouseMove"
                , log_ReportsT
            );
            #endregion テスト情報

            Boolean isRefresh1 = false, isRefresh2 = false;
            Scrollpane.OnMouseMove(
                ref isRefresh1, ref isRefresh2, sender, e, uc
            );
            if ( // スクロールバーのボタン押下中は除く。
                0 == Scrollpane.VScrollbar.PressedPosInSbox &&
                0 == Scrollpane.HScrollbar.PressedPosInSbox
            )
            {
                Int32 i = 0, y = 0;
                // Hover frames and the drop bar are cleared before the scan, so moving off all
                // rows leaves none of them.
                MousePointedIconside = new Rectangle();
                MousePointedTitleside = new Rectangle();
                InsertbarLoc = new Point();
                Boolean isOvered = false;
                ForEachAppear(delegate(TreeNode3Impl tn, ref
                    Boolean isBreak)
                {
                    if (tn.IsHiddenUnexpanded)
                    {
                        // 表示していないから処理しない。
                    }
                    else
                    {
                        // Strict comparisons mean a pointer exactly on a row's top or bottom edge
                        // matches no row, and isOvered lets only one row be marked per move.
                        if (!isOvered &&
                            tn.DataBounds.Y -
                            Scrollpane.ViewBounds.Y <
                            e.Location.Y &&
                            e.Location.Y < tn.DataBounds.Y -
                            Scrollpane.ViewBounds.Y +
                            tn.DataBounds.Height)
                        {
                            isOvered = true;
                            // あたり判定用四角形が必要なので、
                            // そこまで。
                            if (e.Location.X <
                                tn.TitleBounds.X)
                            {
                                // The split point is the title's left edge: anything left of it,
                                // indent and icon included, counts as the icon side.
                                tn.MousePointed =
                                ListitemPart.IconSide;
                            }
                            else
                            {
                                tn.MousePointed =
                                ListitemPart.TitleSide;
                            }
                            MousePointedIconside = new
                            Rectangle(
                                tn.DataBounds.X,
                                tn.DataBounds.Y,
                                tn.TitleBounds.X -
                                tn.DataBounds.X,
                                tn.DataBounds.Height - 1);
                            MousePointedTitleside = new Rectangle(
                                tn.TitleBounds.X,
                                tn.DataBounds.Y,
                                tn.TitleBounds.Width - 3,
                                tn.DataBounds.Height - 1);
                            #region ノードを挿入しようとしている場合の範囲を取得する。
                            // A drop target is shown only when dragging is fully enabled, the
                            // hovered row is not the dragged (keyboard-pointed) one, and a drag
                            // source was recorded.
                            tn.MousePointed2 = ListitemPart2.None;
                            if (KpCursorImpl.eIsNodeDragable.Yes ==
                                KpCursor.IsNodeDragable &&
                                !tn.IsKeyboardPointed &&
                                0 != MouseDragSrc.X &&
                                0 != MouseDragSrc.Y)
                            {
                                // The split uses the title's vertical middle in control
                                // coordinates. The upper half puts the bar at the row's top and
                                // the lower half at its bottom, both stored in content coordinates
                                // for OnPaint. Example: a title at Y 40 with height 12 and view Y
                                // 20 splits at pointer Y 26.
                                if (e.Location.Y <
                                    tn.TitleBounds.Y -
                                    Scrollpane.ViewBounds.Y +
                                    (tn.TitleBounds.Height / 2))
                                {
                                    tn.MousePointed2 =
                                        ListitemPart2.UpperSide;
                                    InsertbarLoc = new Point(
                                        MousePointedTitleside.X,
                                        MousePointedTitleside.Y
                                    );
                                }
                                else
                                {
                                    tn.MousePointed2 =
                                        ListitemPart2.LowerSide;
                                    InsertbarLoc = new Point(
                                        MousePointedTitleside.X,
                                        MousePointedTitleside.Y +
                                        tn.DataBounds.Height
                                    );
                                }
                            }
                            #endregion ノードを挿入しようとしている場合の範囲を取得する。
                        }
                        else
                        {
                            // Every other visible row loses its hover marks, while hidden rows
                            // keep whatever marks they had.
                            tn.MousePointed =
                                ListitemPart.None;
                            tn.MousePointed2 =
                                ListitemPart2.None;
                        }

                        y = y + tn.DataBounds.Height;
                    }
                    i++;
                });

            }

            // スクロールパネルの作業データをリフレッシュする。


            isRefresh1 = true;
            // Layout and repaint are forced on every move, whatever the scroll pane reported.
            isRefresh2 = true;

            if (isRefresh1)
            {
                RefreshCoordinate(uc, log_ReportsT);
            }
            if (isRefresh2)
            {
                uc.Refresh();
            }

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// <summary>
        /// マウスのボタンを離すと発動する。
        /// </summary>
        public void OnMouseUp(object sender, MouseEventArgs e,
            UserControl uc)
        {
            // Releasing the button ends any slider drag and the row press, which sets the cursor's
            // drag state back to No.
            this.Scrollpane.VScrollbar.PressedPosInSbox = 0;
            this.Scrollpane.HScrollbar.PressedPosInSbox = 0;
            SetNodePressTime1(DateTime.MaxValue);

            // Only a press that recorded a drag source can drop. The target is the first visible
            // row with a drop half marked, and the dragged node is the keyboard-pointed one. Each
            // delegate gets the target, the dragged node, and true for the upper half or false for
            // the lower half. With no target or no pointed node no delegate is called.
            if (0 != this.MouseDragSrc.X && 0 != this.MouseDragSrc.Y)
            {
                TreeNode3Impl mouseTargetTn = null;
                ForEachAppear(
                    delegate(TreeNode3Impl tn2, ref Boolean isBreak2)
                    {
                        if (tn2.MousePointed2 != ListitemPart2.None)
                        {
                            mouseTargetTn = tn2;
                            isBreak2 = true;
                        }
                    }
                );

                if (null != mouseTargetTn)
                {
                    TreeNode3Impl currTn = this.KeyboardPointedNode;
                    if (null != currTn)
                    {
                        if (mouseTargetTn.MousePointed2 ==
                            ListitemPart2.UpperSide)
                        {
                            foreach (DELEGATE_NodeDropped dlgt in
                                Dlgt_DropList)
                            {
                                dlgt(mouseTargetTn, currTn, true);
                            }
                        }
                        else if (mouseTargetTn.MousePointed2 ==
                            ListitemPart2.LowerSide)
                        {
                            foreach (DELEGATE_NodeDropped dlgt in
                                Dlgt_DropList)
                            {
                                dlgt(mouseTargetTn, currTn, false);
                            }
                        }
                        else
                        {
                        }
                    }
                }
                // The drag state is cleared whether or not a drop happened. No layout or repaint
                // runs here, so the bar stays on screen until the next paint.
                this.MouseDragSrc = new Point();
                this.InsertbarLoc = new Point();
            }
        }

        public void OnMouseWheel(object sender, MouseEventArgs e,
            UserControl uc)
        {
            #region テスト情報
            Log_Method methodT =
                          new Log_MethodImpl();
            Log_ReportsImpl log_ReportsT =
                new Log_ReportsImpl(methodT); // テスト。
            methodT.BeginMethod(
                  Info_TreeBox.Name_Library
                , this
                , "OnMouseWheel"
                , log_ReportsT
            );
            #endregion テスト情報

            // Example: one notch up gives a Delta of 120. With 3 scroll lines that is -120 * 3 / 9
            // = -40 pixels, which scrolls upward.
            Int32 scrollSize = -e.Delta * SystemInformation.MouseWheelScrollLines / 9;
            // The offset is kept within -KpCursor.Bold and the content height minus the view
            // height plus KpCursor.Bold, but never above -KpCursor.Bold when the content is
            // shorter than the view. The extra margin lets the cursor frame around the first
            // or last row be seen in full.
            Int32 maxViewY = Math.Max(-KpCursor.Bold, AppearDataSize.Height -
                Scrollpane.ViewBounds.Height + KpCursor.Bold);
            if (Scrollpane.ViewBounds.Y + scrollSize < -KpCursor.Bold)
            {
                Scrollpane.SetViewY(-KpCursor.Bold);
            }
            else if (maxViewY < Scrollpane.ViewBounds.Y + scrollSize)
            {
                Scrollpane.SetViewY(maxViewY);
            }
            else
            {
                Scrollpane.SetViewY(
                          Scrollpane.ViewBounds.Y + scrollSize
                    );

            }

            // The row now under the pointer becomes keyboard-pointed. Over no row the old pointer
            // stays, because skipNull is true.
            SetKeyboardPointedNode(
                GetItemAtMousePoint(e.Location),
                true);

            RefreshCoordinate(uc, log_ReportsT);
            uc.Refresh();

            #region テスト情報
            methodT.EndMethod(
                log_ReportsT
            );
            log_ReportsT.EndLogging(methodT);
            #endregion テスト情報
        }

        /// ==============================================
        /// プロパティ

        public KpCursorImpl KpCursor
        {
            get
            {
                return kpCursor_;
            }
            set
            {
                kpCursor_ = value;
            }
        }

        public String ListiconFolder
        {
            get
            {
                return listiconFolder_;
            }
            set
            {
                listiconFolder_ = value;
            }
        }

        public Int32 ListWidth
        {
            get
            {
                return listWidth_;
            }
            set
            {
                listWidth_ = value;
            }
        }

        public List<TreeNode3Impl> Nodes
        {
            get
            {
                return nodes_;
            }
            set
            {
                nodes_ = value;
            }
        }

        /// <summary>
        /// Out-of-range indexes, including any index on an empty list, give null instead of
        /// throwing.
        /// </summary>
        public TreeNode3Impl GetNode(Int32 index)
        {
            TreeNode3Impl retTn;
            if(index<0 || Nodes.Count <= index)
            {
                retTn = null;
            }
            else
            {
                retTn = Nodes[index];
            }
            return retTn;
        }

        public ImageList2 ImageList2
        {
            get
            {
                // The image list is created on first read, so the image map exists before OnLoad
                // adds to it.
                if(null == imageList2_)
                {
                    imageList2_ = new ImageList2();
                }
                return imageList2_;
            }
            set
            {
                System.Console.WriteLine("★デバッグ中 TreeBox:SprTreeboxImpl.cs　ImageList2 セット");
                imageList2_ = value;
            }
        }

        /// <summary>
        /// Written through SetAppearDataSize, which RefreshCoordinate calls on every layout.
        /// </summary>
        public Size AppearDataSize
        {
            get
            {
                return appearDataSize_;
            }
        }

        public void SetAppearDataSize(Size sz)
        {
            appearDataSize_ = sz;
        }

        public ScrollpaneImpl Scrollpane
        {
            get
            {
                return scrollpane_;
            }
            set
            {
                scrollpane_ = value;
            }
        }

        public Point MouseDragSrc
        {
            get
            {
                return mouseDragSrc_;
            }
            set
            {
                mouseDragSrc_ = value;
            }
        }


        public Point InsertbarLoc
        {
            get
            {
                return insertbarLoc_;
            }
            set
            {
                insertbarLoc_ = value;
            }
        }

        public Rectangle MousePointedIconside
        {
            get
            {
                return mousePointedIconside_;
            }
            set
            {
                mousePointedIconside_ = value;
            }
        }

        public Rectangle MousePointedTitleside
        {
            get
            {
                return mousePointedTitleside_;
            }
            set
            {
                mousePointedTitleside_ = value;
            }
        }

        /// <summary>
        /// Starts empty. OnMouseUp calls each entry in order for every drop.
        /// </summary>
        public List<DELEGATE_NodeDropped> Dlgt_DropList
        {
            get
            {
                return dlgt_DropList;
            }
            set
            {
                dlgt_DropList = value;
            }
        }

        /// <summary>
        /// Read-only. It is written through SetNodePressTime1 so that the cursor's drag state
        /// changes together with it.
        /// </summary>
        public DateTime NodePressTime1
        {
            get
            {
                return nodePressTime1_;
            }
        }

        public void SetNodePressTime1(DateTime dt)
        {
            // DateTime.MaxValue means no press and turns dragging off. Any other time puts the
            // cursor in its YesButChillOut state, which on its own is not enough for OnMouseMove
            // to show a drop target.
            if (DateTime.MaxValue == dt)
            {
                KpCursor.IsNodeDragable = KpCursorImpl.eIsNodeDragable.No;
            }
            else
            {
                KpCursor.IsNodeDragable = KpCursorImpl.eIsNodeDragable.YesButChillOut;
            }
            this.nodePressTime1_ = dt;
        }
    }
}
