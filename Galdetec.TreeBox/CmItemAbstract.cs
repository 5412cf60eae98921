/*
 * Base for menu items that keep hit-test state against Bounds. OnMouseMove sets IsMouseOvered from
 * whether the pointer is inside Bounds. OnMouseDown first offers a press inside Bounds to the
 * MouseDown2 handlers, then on a left press sets IsHighlight and claims the hit. Subclasses
 * implement Paint and read these flags to draw. Bounds must be in the same coordinates as the
 * mouse events, because Contains is called on e.Location directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Galdetec.TreeBox
{
    /// <summary>
    /// チェックボックスやベースとしてつかうのでabstract
    /// override する必要あり。
    /// </summary>
    public abstract class CmItemAbstract : CmItem
    {
        //---------------------------------------------------------------
        public CmItemAbstract()
        {
            // Placeholder size; SprContextmenu2Impl.RefreshData replaces it with the real layout
            // position.
            this.Bounds = new Rectangle(0, 0, 100, 200);

            // MouseDown2 has no setter, so callers add handlers to this one list.
            mouseDown2_ = new List<DELEGATE_MouseEventhandler2>();
        }

        #region レンダリング
        //継承必須
        public abstract void Paint(Graphics g);
        #endregion　レンダリング

        //---------------------------------------------------------------
        #region フィールド＆イベント
        private List<DELEGATE_MouseEventhandler2> mouseDown2_;
        public List<DELEGATE_MouseEventhandler2> MouseDown2
        {
            get { return mouseDown2_; }
        }

        //対象を押した(True) or 退いた(false)前提　のフラグ－     //押した座標は押した時にとる
        private bool isHighlight_;
        /// <summary>
        /// Set by a left press inside Bounds and cleared by a left press outside; other buttons
        /// leave it unchanged.
        /// </summary>
        public bool IsHighlight
        {
            get { return isHighlight_; }
            set { isHighlight_ = value; }
        }
        //キーボードで指している場合(True) か，そうではない(False)ときのフラグ
        private bool isKeyboardPointed_;
        public bool IsKeyboardPointed
        {
            get { return isKeyboardPointed_; }
            set { isKeyboardPointed_ = value; }
        }
        //マウスが指している場合(True) か，そうではない(False)ときのフラグ
        private bool isMouseOvered_;
        public bool IsMouseOvered
        {
            get { return isMouseOvered_; }
            set { isMouseOvered_ = value; }
        }

        //自身をかこむ矩形
        private Rectangle bounds_;
        public Rectangle Bounds
        {
            get { return bounds_; }
            set { bounds_ = value; }
        }

        #endregion　フィールド＆イベント


        #region　外部からのイベント
        public void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if(this.Bounds.Contains( e.Location ))
            {
                this.IsMouseOvered = true;
            }else{
                this.IsMouseOvered = false;
            }
        }
        public void OnMouseDown(
                    object sender, 
                    System.Windows.Forms.MouseEventArgs e, 
                      ref bool isHit, 
                      Galdetec.Syntax.Log_Reports log_Reports
                )
        {
            // A press that an earlier receiver already claimed is ignored, so neither the handlers
            // nor the highlight change.
            if(!isHit)
            {
                if( this.Bounds.Contains( e.Location ) )
                {
                    // Handlers run in list order; the first one that sets isHit stops the rest.
                    foreach(var v in this.MouseDown2)
                    {
                        v(sender,e,ref isHit,log_Reports);
                        if(isHit)
                        {
                            break;
                        }
                    }
                }

                // This runs whatever the handlers returned, so a left press inside Bounds
                // highlights the item and sets isHit even when a handler already claimed it.
                if(e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    //マウスイベントを受け取りたい段階で
                    if( this.Bounds.Contains( e.Location ) )
                    {
                        this.IsHighlight = true;	//Bounds に e.Location が含まれていたら
                        isHit = true;
                    }
                    else{
                        this.IsHighlight = false;
                    }
                }
            }
        }
        #endregion　外部からのイベント

    }
}
