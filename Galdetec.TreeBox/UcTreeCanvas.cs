/*
 * A WinForms user control that turns its own paint, load, mouse, key and timer events into calls
 * on one tree-box object, which holds the nodes, the keyboard cursor, the press time and the drag
 * state. On mouse down, the handlers in MouseDown2 are asked in order, and the tree's own
 * mouse-down runs only if none of them reports the press as handled. Key presses are acted on only
 * while the control has focus. Arrow keys move the keyboard cursor, and with Ctrl held they call
 * the tree's move methods instead. A 16 ms timer, started on Load, allows a node drag after a 200
 * ms hold.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;

using Galdetec.Syntax;

namespace Galdetec.TreeBox
{
    public class UcTreeCanvas : UserControl
    {
        /// <summary>
        /// Optional menu drawn over the tree. While it is null, Paint and MouseMove skip it.
        /// </summary>
        private SprContextmenu2Impl contextmenu2_ = null;

        /// <summary>
        /// Handlers are tried in list order on each mouse down. The first one that sets isCalled
        /// stops the loop and also blocks Treebox2.OnMouseDown.
        /// </summary>
        private List<DELEGATE_MouseEventhandler2> mouseDown2_;
        
        /// <summary>
        /// Set only in the constructor. Treebox2 has no setter, so every handler here works on this
        /// one instance.
        /// </summary>
        private SprTreeboxImpl treebox2_;
        
        /// <summary>
        /// Only stored and returned through IsContextmenuClosedNow. No method in this class reads
        /// it.
        /// </summary>
        private bool isContextmenuClosedNow_ = false;

        /// <summary>
        /// Made by InitializeComponent with a 16 ms interval. It does not tick until StartTimer1
        /// runs, which Load does.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Owns timer1, so disposing it in Dispose also disposes the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public UcTreeCanvas()
        {
            // Must run before anything else so that timer1 exists and the event handlers are
            // wired.
            InitializeComponent();
            
            treebox2_ = new SprTreeboxImpl();
            // Starts empty, so mouse down falls straight through to the tree until callers add
            // handlers.
            mouseDown2_ = new List<DELEGATE_MouseEventhandler2>();
        }
        /// <summary>
        /// Recomputes the tree's node positions inside its own logging scope, then writes the
        /// number of image-list entries to the console.
        /// </summary>
        public void RefreshCoordinate()
        {
            Log_Method                  log_m  = new Log_MethodImpl();     // 操作履歴
            Log_ReportsImpl       log_reports = new Log_ReportsImpl(log_m);       // 処理報告
      log_m.BeginMethod(Info_TreeBox.Name_Library, this, "RefreshCoordinate", log_reports);

            Treebox2.RefreshCoordinate(this, log_reports);
      
            System.Console.WriteLine("TreeBox:UcTreeCanvas.cs リストアイコン数＝[" + Treebox2.ImageList2.ImageMap.Count() + "]");

            // The scope is closed in two steps: the method log ends first, then the report
            // logging.
            log_m           .EndMethod(log_reports);
            log_reports.EndLogging(log_m);
        }
        /// <summary>
        /// The tree paints first and the context menu paints after it, so the menu is drawn on top
        /// of the nodes.
        /// </summary>
        private void UcTreeCanvas_Paint(object sender, PaintEventArgs e)
        {
            //
            // 描画後の作業
            //
            Treebox2.OnPaint(sender, e, this);

            //
            // 子描画
            //
            Graphics g = e.Graphics;

            if(null != Contextmenu2)
            {
                Contextmenu2.Paint(g);
            }
        }

        /// <summary>
        /// StartTimer1 comes after the tree's OnLoad, so no tick can run before the tree is loaded.
        /// </summary>
        private void UcTreeCanvas_Load(object sender, EventArgs e)
        {
            Treebox2.OnLoad(sender, e, this);
            StartTimer1();
        }

        /// <summary>
        /// Focus is taken first, which matters because PreviewKeyDown does nothing unless the
        /// control is focused.
        /// </summary>
        private void UcTreeCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            Log_Method                  log_m  = new Log_MethodImpl();     // 操作履歴
            Log_ReportsImpl                  log_reports = new Log_ReportsImpl(log_m);
                                                       // 処理報告

      log_m.BeginMethod(Info_TreeBox.Name_Library, "Actions_NewTree", "UcTreeCanvas_MouseDown", log_reports);

      this.Focus();


      // Passed by ref to every handler. Any handler can claim the press by setting it to true.
      bool isCalled = false;
      foreach (DELEGATE_MouseEventhandler2 temp in MouseDown2)
      {
        // Every handler shares this method's log_reports, so what they log lands in the same
        // report.
        temp.Invoke(sender, e, ref isCalled, log_reports);
        if (isCalled)
        {
          break;
        }
      }
      // The tree's default selection behaviour runs only when no registered handler claimed the
      // press.
      if (false == isCalled)
      {
        //
        // 左クリックでノード選択
        //
        Treebox2.OnMouseDown(sender, e, this);
      }

      log_m.EndMethod(log_reports);
      log_reports.EndLogging(log_m);
    }

    /// <summary>
    /// The tree handles hover first, and then the context menu, if there is one, gets the same
    /// move.
    /// </summary>
    private void UcTreeCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            //
            // マウスポインターのある位置にノードがあれば強調する。
            //
            Treebox2.OnMouseMove(sender, e, this);

            if(null != Contextmenu2)
            {
                Contextmenu2.OnMouseMove(sender, e);
            }

        }
        /// <summary>
        /// Only the tree sees mouse-up. Registered handlers and the context menu are not told.
        /// </summary>
        private void UcTreeCanvas_MouseUp(object sender, MouseEventArgs e)
        {
            Treebox2.OnMouseUp(sender, e, this);
        }
        /// <summary>
        /// Setting e.IsInputKey to true tells WinForms to treat the key as input for this control
        /// instead of, for example, moving focus. A key with nothing to act on leaves it false.
        /// </summary>
        private void UcTreeCanvas_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            //
            // まず、キーボードのカーソルが指しているノードに移動します。
            // なければ強調表示中のノードに移動
            //

            Log_Method                  log_m   = new Log_MethodImpl();     // 操作履歴
      Log_ReportsImpl       log_reports    = new Log_ReportsImpl(log_m);       // 処理報告
      log_m.BeginMethod(Info_TreeBox.Name_Library, this, "UcTreeCanvas_PreviewKeyDown", log_reports);


            // When the control is not focused, no key is handled, but the logging scope is still
            // opened and closed.
            if (true == this.Focused)
            {
                //
                // キーボード入力は、Ctrlキーが押されたかどうかで、処理が変わるぜ☆（＾～＾）
                //
                if (e.Control)
                {
                    //
                    // Ctrlキーが押されていたときの処理☆（＾～＾）
                    //


                    if (Keys.Up == e.KeyCode)
                    {
                        // The Ctrl branches use the keyboard cursor as it is, with no fallback. If
                        // nothing is pointed, Ctrl plus arrow or N does nothing.
                        TreeNode3Impl knp = Treebox2.KeyboardPointedNode;
                        if(null != knp)
                        {
                            Treebox2.MoveUp(knp, this);
                            e.IsInputKey = true;
                        }
                    }
                    else if (Keys.Down == e.KeyCode)
                    {
                        TreeNode3Impl knp = Treebox2.KeyboardPointedNode;
                        if(null != knp)
                        {
                            Treebox2.MoveDown(knp, this);
                            e.IsInputKey = true;
                        }
                    }
                    else if (Keys.Right == e.KeyCode)
                    {
                        TreeNode3Impl knp = Treebox2.KeyboardPointedNode;
                        if(null != knp)
                        {
                            Treebox2.MoveToChild(knp, this);
                            e.IsInputKey = true;
                        }
                    }
                    else if (Keys.Left == e.KeyCode)
                    {
                        TreeNode3Impl knp = Treebox2.KeyboardPointedNode;
                        if(null != knp)
                        {
                            Treebox2.MoveToParent(knp, this);
                            e.IsInputKey = true;
                        }
                    }
                    else if (Keys.N == e.KeyCode)
                    {
                        // ノードの追加（弟）
                        TreeNode3Impl knp = Treebox2.KeyboardPointedNode;
                        if(null != knp)
                        {
                            // Adds exactly one new, default-built node next to the pointed node.
                            Treebox2.AddSibling(knp, new List<TreeNode3Impl> { new TreeNode3Impl() }, this);
                            e.IsInputKey = true;
                        }
                    }
                }
                else
                {
                    //
                    // Ctrlキーが押されていないときの処理☆（＾～＾）
                    //

                    if (Keys.Up == e.KeyCode)
                    {
                        if (this.Focused)
                        {
                // GetKeyboardPointedNode2 may set the keyboard cursor itself. That is what lets
                // the move below act even when no node was pointed before.
                TreeNode3Impl knp = GetKeyboardPointedNode2();
                if(null != knp)
                {
                // 兄の上に移動☆（＾～＾）
                Treebox2.KeyboardPointedUp();
                //「全座標更新」を　掛けてないので、掛けるぜ☆（＾～＾）
                Treebox2.RefreshCoordinate(this, log_reports);
                // 右端表示（強調表示中かどうか無視）☆（＾～＾）
                Treebox2.RefreshByKeyboardPointed(Treebox2.KeyboardPointedNode);


                this.Refresh(); // 再描画するぜ☆（＾～＾）
                e.IsInputKey = true;
                }

                        }

                    }
                    else if (Keys.Down == e.KeyCode)
                    {
                        if (this.Focused)
                        {
                TreeNode3Impl knp = GetKeyboardPointedNode2();
                if(null != knp)
                {
                // 弟の下に移動☆（＾～＾）
                Treebox2.KeyboardPointedDown();
                //「全座標更新」を　掛けてないので、掛けるぜ☆（＾～＾）
                Treebox2.RefreshCoordinate(this, log_reports);
                // 右端表示（強調表示中かどうか無視）☆（＾～＾）
                Treebox2.RefreshByKeyboardPointed(Treebox2.KeyboardPointedNode);


                this.Refresh(); // 再描画するぜ☆（＾～＾）
                e.IsInputKey = true;
                }
                       }

                    }
                    else if (Keys.Left == e.KeyCode)
                    {
                        if (this.Focused)
                        {
                TreeNode3Impl knp = GetKeyboardPointedNode2();
                if(null != knp)
                {
                // 親を選択☆（＾～＾）
                Treebox2.KeyboardPointedParent();
                //「全座標更新」を　掛けてないので、掛けるぜ☆（＾～＾）
                Treebox2.RefreshCoordinate(this, log_reports);
                // 右端表示（強調表示中かどうか無視）☆（＾～＾）
                Treebox2.RefreshByKeyboardPointed(Treebox2.KeyboardPointedNode);


                this.Refresh(); // 再描画するぜ☆（＾～＾）
                e.IsInputKey = true;
                }
                        }

                    }
                    else if (Keys.Right == e.KeyCode)
                    {
                        if (this.Focused)
                        {
                TreeNode3Impl knp = GetKeyboardPointedNode2();
                if(null != knp)
                {
                // 最初の子を選択☆（＾～＾）
                Treebox2.KeyboardPointedFirstChild();
                //「全座標更新」を　掛けてないので、掛けるぜ☆（＾～＾）
                Treebox2.RefreshCoordinate(this, log_reports);
                // 右端表示（強調表示中かどうか無視）☆（＾～＾）
                Treebox2.RefreshByKeyboardPointed(Treebox2.KeyboardPointedNode);


                this.Refresh(); // 再描画するぜ☆（＾～＾）
                e.IsInputKey = true;
                }
                         }

                    }
                    else if (Keys.Return == e.KeyCode)
                    {
                        // Return does not use the fallback lookup. It only highlights a node the
                        // keyboard cursor already points at.
                        TreeNode3Impl knp = Treebox2.KeyboardPointedNode;
                        if(null != knp)
                        {
                            // いまキーボードカーソルが指しているやつを強調状態にするぜ☆（＾～＾）
                            knp.IsHighlight = true;

                            //「全座標更新」を　掛けてないので、掛けるぜ☆（＾～＾）
                            Treebox2.RefreshCoordinate(this, log_reports);
                            // 右端表示（強調表示中かどうか無視）☆（＾～＾）
                            Treebox2.RefreshByKeyboardPointed(Treebox2.KeyboardPointedNode);


                            this.Refresh(); // 再描画するぜ☆（＾～＾）
                            e.IsInputKey = true;
                        }
                    }
                }
            }

            log_m           .EndMethod(log_reports);
            log_reports.EndLogging(log_m);

        }

        /// <summary>
        /// Repaints when focus leaves the control.
        /// </summary>
        private void UcTreeCanvas_Leave(object sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Runs every 16 ms once started. It acts only while IsNodeDragable is YesButChillOut and
        /// moves it to Yes, 3 or No, after which the tick does nothing until it is YesButChillOut
        /// again.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Any other drag state makes the tick return at once.
            if(KpCursorImpl.eIsNodeDragable.YesButChillOut == Treebox2.KpCursor.IsNodeDragable)
            {
                int term = 200; // 0.2秒以上ノードを押し続けたら、ノードのドラッグを許可する。

                // For example, a press at time t makes a tick at t+208 ms pass the test (208 >
                // 200), while a tick at t+192 ms waits for a later tick.
                if ((DateTime.Now - Treebox2.NodePressTime1).TotalMilliseconds > term)
                {
                    TreeNode3Impl knp = Treebox2.KeyboardPointedNode;
                    if(null != knp)
                    {
                        // Turns the node's bounds from content coordinates into client coordinates
                        // by subtracting the scroll view origin. For example, a node at X 300 with
                        // the view at X 100 is drawn at client X 200.
                        Rectangle dataBounds = new Rectangle(
                            knp.DataBounds.X - Treebox2.Scrollpane.ViewBounds.X,
                            knp.DataBounds.Y - Treebox2.Scrollpane.ViewBounds.Y,
                            knp.DataBounds.Width,
                            knp.DataBounds.Height
                        );

                        // Control.MousePosition is in screen coordinates, so it is converted to
                        // match dataBounds before the hit test.
                        Point ptMouse = PointToClient(Control.MousePosition);

                        if (dataBounds.Contains(ptMouse))
                        {
                            int i = Treebox2.IndexOf(knp);
                            // A result of 0 or more is taken to mean the node has a first child,
                            // and that case is sent to the no-drag branch.
                            int j = Treebox2.IndexOfFirstChild(i);
                            if(0 <= j)
                            {
                                Treebox2.KpCursor.IsNodeDragable = 3; // 節点ドラッグ不可能モード☆（＾～＾）子要素を持っていたら
                                System.Console.WriteLine("Ｄ＆Ｄ：　" + term + "ミリ秒以上マウスダウンしています。しかし子要素を持っているのでドラッグ不可能。");
                                this.Refresh(); // 節点破線を　出すため
                            }
                            else
                            {
                                Treebox2.KpCursor.IsNodeDragable = KpCursorImpl.eIsNodeDragable.Yes; // 節点ドラッグモード☆（＾～＾）
                                System.Console.WriteLine("Ｄ＆Ｄ：　" + term + "ミリ秒以上マウスダウンしています。ドラッグ可能。");
                                this.Refresh(); // 節点破線を　出すため
                            }
                        }
                        else
                        {
                            // With the press time at MaxValue, now minus the press time is negative,
                            // so the 200 ms test cannot pass until a new press time is set.
                            Treebox2.SetNodePressTime1(DateTime.MaxValue); // 0.2秒、ノードを押し続けているんじゃなかったら 関係ないヒマ時間ってことだぜ☆（＾～＾）
                            // The pointer has left the node, so dragging is cancelled rather than
                            // waiting any longer.
                            Treebox2.KpCursor.IsNodeDragable = KpCursorImpl.eIsNodeDragable.No; // ノードドラッグやめるぜ☆（＾～＾）
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Can be replaced or set to null at any time. Paint and MouseMove check it again on every
        /// call.
        /// </summary>
        public SprContextmenu2Impl Contextmenu2
        {
            get
            {
                return contextmenu2_;
            }

            set
            {
                contextmenu2_ = value;
            }
        }

        /// <summary>
        /// Read-only reference to the live list. Callers register or remove handlers by changing
        /// the list itself.
        /// </summary>
        public List<DELEGATE_MouseEventhandler2> MouseDown2
        {
            get
            {
                return mouseDown2_;
            }
        }

        public SprTreeboxImpl Treebox2
        {
            get
            {
                return treebox2_;
            }
        }

        /// <summary>
        /// Finds the node that keyboard input should start from: the keyboard cursor's node, else
        /// the first highlighted node, else the first node in the tree, else null.
        /// </summary>
        private TreeNode3Impl GetKeyboardPointedNode2()
        {
            TreeNode3Impl knp = Treebox2.KeyboardPointedNode; // キーボード入力の原点になるノードを探したいぜ☆（＾～＾）

            if(null == knp)// キーボードカーソルが指しているノードはなければ
            {
                // 強調表示中のやつを探すぜ。
                List<TreeNode3Impl> hnps = Treebox2.GetHighlightNodes();

                if(0 < hnps.Count)// 強調表示中のがあったら
                {
                    // Stores the fallback as the keyboard cursor, so the KeyboardPointed calls
                    // that follow act on this same node.
                    Treebox2.SetKeyboardPointedNode(hnps[0], true);
                    knp = hnps[0];
                }
                else
                {
                    //強調表示中のなかったら
                    if(0 < Treebox2.Nodes.Count)// ノードが何かあったら
                    {
                        // 先頭ノードを指しとく☆（＾～＾）
                        Treebox2.SetKeyboardPointedNode(Treebox2.Nodes[0], true);
                        // This case is reached only when nothing is highlighted and the tree has
                        // at least one node.
                        knp = Treebox2.Nodes[0];
                    }
                    else
                    {
                        // nullのまま
                    }
                }
            }
            else
            {
                // そのまま使うぜ☆（＾～＾）
            }

            // Returns null only when the tree has no nodes at all.
            return knp;
        }

        /// <summary>
        /// Public, so the timer can also be started from outside without waiting for Load.
        /// </summary>
        public void StartTimer1()
        {
            timer1.Start();
        }

        /// <summary>
        /// Only stored here. Its meaning depends on the callers that set and read it.
        /// </summary>
        public bool IsContextmenuClosedNow
        {
            get
            {
                return isContextmenuClosedNow_;
            }

            set
            {
                isContextmenuClosedNow_ = value;
            }
        }
        /**
         * 使用中のリソースをすべてクリーンアップします。
         *
         * @param disposing マネージ リソースが破棄される場合は true、破棄されない場合は false です。
         */
        protected override void Dispose(bool disposing)
        {
            // components holds timer1, so the timer is disposed here, and only on the disposing
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /**
         * デザイナー サポートに必要なメソッドです。
         * このメソッドの内容をコード エディターで変更しないでください。
         */
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 16;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UcTreeCanvas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "UcTreeCanvas";
            this.Size = new System.Drawing.Size(392, 395);
            this.Load += new System.EventHandler(this.UcTreeCanvas_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UcTreeCanvas_Paint);
            this.Leave += new System.EventHandler(this.UcTreeCanvas_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcTreeCanvas_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcTreeCanvas_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcTreeCanvas_MouseUp);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.UcTreeCanvas_PreviewKeyDown);
            this.ResumeLayout(false);

        }
    }
}
