/*
 * Shows terminal records (DBB_TERM) or user records (DBB_USER) in the inherited dataGridView1,
 * depending on the bool passed to the constructor. On load it sets the caption and calls
 * GetDataGridView, which builds one SELECT, fills DTable through the web service and calls
 * SetDataGridView. A right-click menu on the grid opens Form09 to add or edit a record, sets or
 * clears the INVALID flag, or deletes the row keyed by 端末名称 or 利用者ID. After add, edit or delete
 * the grid is reloaded, the 60 bc texts and the scroll position are restored, and toolStripButton3
 * is clicked to show the extracted rows again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using UseDBAccess;
using SysKobo.Stdlib;
using SysKobo.DBService;

namespace SecondaryUse.UForm
{
    class Form08 : UseDBAccess.USuccession.Succession03
    {
        /// <summary>
        /// Reassigned from dbsvex.SetDataServer at the start of every database method, so it always
        /// holds the connection from the most recent call.
        /// </summary>
        private websqlcmd wSrv;		//webサービス
		/// <summary>
		/// true selects terminal mode (DBB_TERM, keyed by 端末名称) and false selects user mode
		/// (DBB_USER, keyed by 利用者ID). Set once in the constructor, it also picks the caption and
		/// whether the 追加 menu item is shown.
		/// </summary>
		private bool bTermUpdate;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem 追加ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 変更ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 無効ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 有効ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 削除ToolStripMenuItem;

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
        public Form08(bool tmode)
        {
            // Runs before the DesignMode check so the designer still gets the controls; only the
            // mode assignment is skipped there.
            InitializeComponent();

            // デザイナの動作を停止する時 -----------
            if (DesignMode) return;
			// -------------------------------------

			bTermUpdate = tmode;
        }

        #endregion

        #region フォームのイベント処理


		/// <summary>
		/// フォームロード
		/// </summary>
		private void Form8_Load( object sender, EventArgs e )
		{
            // デザイナの動作を停止する時 -----------
            if (DesignMode) return;
			// -------------------------------------

			//データグリット上での右クリックメニューを使用可能にする
			dataGridView1.ContextMenuStrip = contextMenuStrip1;

			// Gives the status strip the form's background colour and moves it to the back of the
			// z-order.
			statusStrip1.BackColor = BackColor;
			statusStrip1.SendToBack();

			// 行の選択を切替
			dataGridView1.MultiSelect = false;

			if ( bTermUpdate ) 
			{
                this.Text = Tool.AppName + "利用端末";
			}
			else 
			{
                this.Text = Tool.AppName + "利用者";
            }

			// The grid is loaded before the double-click handler is attached.
			GetDataGridView();

            //データグリッドビューのダブルクリック時のイベント
            ///データグリットそれぞれのデータグリットの行をダブルクリックすることで
            ///Form9を開く。
            ///→一覧に表示されているデータの変更、確認が可能。
            dataGridView1.DoubleClick +=new EventHandler(dataGridView1_DoubleClick);
        }


		/// <summary>
		/// decodeをcase...whenに変更
		/// </summary>
		private string decode( params string[] args )
		{
			// Builds a SQL CASE expression from raw SQL fragments. With 3 args the else branch is
			// null, 4 args adds an else value, and 5 args gives two when branches; any other count
			// returns an empty string. For example, ("INVALID","1","'×'","'○'") gives " case
			// INVALID when 1 then '×' else '○' end ", so string results must carry their own
			// quotes.
			string wsql = string.Empty;
			int n = args.Length;

			switch ( n )
			{
			case 3:
				wsql = " case " + args[ 0 ] + " when " + args[ 1 ] + " then " + args[ 2 ] + " else null end ";
				break;
			case 4:
				wsql = " case " + args[ 0 ] + " when " + args[ 1 ] + " then " + args[ 2 ] + " else " + args[ 3 ] + " end ";
				break;
			case 5:
				wsql = " case " + args[ 0 ] + " when " + args[ 1 ] + " then " + args[ 2 ] + " when " + args[ 3 ] + " then " + args[ 4 ] + " else null end ";
				break;
			default:
				wsql = string.Empty;
				break;
			}

			return wsql;
		}


		/// <summary>
		/// SQL文字列リテラル用にシングルクォートをエスケープ
		/// </summary>
		private static string EscapeSql( string value )
		{
			// Doubles each single quote so the value fits inside a '...' literal, and turns null
			// into an empty string; a'b becomes a''b.
			return ( value ?? string.Empty ).Replace( "'", "''" );
		}


        /// <summary>
        /// データグリッドビュー表示
        /// </summary>
        private void GetDataGridView()
        {
             // A one-element array, because fill and ExecuteNonQuery take an array of statements.
             string[] wsql = new string[1];
            // ﾒ００１１７ - S ↓ここから
            SysKobo.Stdlib.errinfo.Clear();
            // ﾒ００１１７ - E ↓ここまで

			if ( bTermUpdate ) 
			{
                wsql[0] = " select ";

				// 有無 shows × when INVALID is 1 and ○ otherwise. The 無効 and 有効 handlers write these
				// same symbols into the grid directly.
				wsql[ 0 ] += decode( "INVALID", "1", "'×'", "'○'" ) + " 有無,";
				wsql[ 0 ] += " TERM_IP IP,";
				wsql[ 0 ] += " TERM_NAME 端末名称,";
				wsql[ 0 ] += " TERM_INFO 備考,";

				wsql[ 0 ] += " t.SQL_GROUP \"SQLグループ\",";
				wsql[ 0 ] += " g.SQL_GROUP_NAME \"SQLグループ名称\",";
				wsql[ 0 ] += " g.SQL_GROUP_INFO \"SQLグループ備考\",";

				// DB区分 labels the values 1 and 2 and is null for any other value.
				wsql[ 0 ] += decode( "DATAVIEW", "1", "'SQLite'", "2", "'Oracle'" ) + " \"DB区分\",";

				wsql[ 0 ] += " action1 基本機能,";
				wsql[ 0 ] += " action2 拡張機能,";

				// 参照SQL is 1 when SQLFREE is 1 and null otherwise.
				wsql[ 0 ] += decode( "SQLFREE", "1", "1" ) + "\"参照SQL\",";

				wsql[ 0 ] += " m.txt \"メニュー表示\", ";
				wsql[ 0 ] += " t.RUNDATE 最終利用日 ";

				wsql[ 0 ] += " from DBB_TERM t ";

				wsql[ 0 ] += " left join DBB_GROUP g on g.SQL_GROUP = t.SQL_GROUP ";
				wsql[ 0 ] += " left join DBB_MLEVEL m on m.SID = t.MLEVEL ";

				// Keeps only rows whose group admin level is at or below Sta.nAdmin. A row with no
				// matching group has a null g.admin, so the comparison drops it despite the left
				// join.
				wsql[ 0 ] += " where g.admin <= " + UseDBAccess.Sta.nAdmin.ToString();

				wsql[ 0 ] += " order by t.SQL_GROUP ";
			
			}
			else 
			{
				wsql[ 0 ] = " select ";

				// The user query has the same shape as the terminal one, but adds user ID, name,
				// department and the 端末設定優先 flag.
				wsql[ 0 ] += decode( "INVALID", "1", "'×'", "'○'" ) + "有無,";
				wsql[ 0 ] += " USER_ID 利用者ID,";
				wsql[ 0 ] += " USER_NAME 利用者名,";
				wsql[ 0 ] += " DEPARTMENT 部門,";

				wsql[ 0 ] += " u.SQL_GROUP \"SQLグループ\",";
				wsql[ 0 ] += " g.SQL_GROUP_NAME \"SQLグループ名称\",";
				wsql[ 0 ] += " g.SQL_GROUP_INFO \"SQLグループ備考\",";

				wsql[ 0 ] += decode( "DATAVIEW", "1", "'SQLite'", "2", "'Oracle'" ) + "\"DB区分\",";

				wsql[ 0 ] += decode( "TPRIORITY", "1", "1" ) + "端末設定優先,";

				wsql[ 0 ] += " action1 基本機能,";
				wsql[ 0 ] += " action2 拡張機能,";

				wsql[ 0 ] += decode( "SQLFREE", "1", "1" ) + "\"参照SQL\",";

				wsql[ 0 ] += " m.txt \"メニュー表示\", ";
				wsql[ 0 ] += " u.RUNDATE 最終利用日 ";

				wsql[ 0 ] += " from DBB_USER u ";

				wsql[ 0 ] += " left join DBB_GROUP g on g.SQL_GROUP = u.SQL_GROUP ";
				wsql[ 0 ] += " left join DBB_MLEVEL m on m.SID = u.MLEVEL ";

				wsql[ 0 ] += " where g.admin <= " + UseDBAccess.Sta.nAdmin.ToString();

				wsql[ 0 ] += " order by u.SQL_GROUP ";
			}

			try 
			{
				using ( new CCursor( this ) )
				{
					wSrv = dbsvex.SetDataServer( this, "orcl_rentanex", "" );
					// Checked after connecting and again after the fill. On an error the method
					// returns and leaves DTable unchanged.
					if ( IsDBError( this, wSrv ) ) return;

					System.Data.DataSet ds = wSrv.fill( wsql );
					if ( IsDBError( this, wSrv ) ) return;
					
					// The first result table becomes DTable, which SetDataGridView then displays.
					DTable = ds.Tables[0];
					SetDataGridView();
				}
        	}
			catch ( Exception except ) 
			{
				errinfo.MsgShow( this, except );
			}
        }


	    /// <summary>
	    /// 追加ボタン押下
	    /// </summary>
		private void 追加ToolStripMenuItem_Click(object sender, EventArgs e) 
        {
            // Opens Form09 with an empty sid, which is the add case.
            using ( Form09 f = new Form09(bTermUpdate))
            {
                f.form_Init(iniFile.iniFileName, true);
                f.sid = string.Empty;
                DialogResult ret = f.ShowDialog( this );

                // Any result other than Cancel reloads the grid.
                if (ret != DialogResult.Cancel)
                {
					// 更新処理
                    string[] selectData = new string[60];
                    // The 60 bc texts are copied out before the reload and written back
                    // afterwards.
                    for (int i = 0; i < 60; i++)
                    {
                        selectData[i] = bc[i].Text;
                    }

					// 抽出行はトップ行ではない場合
					int crow = dataGridView1.FirstDisplayedScrollingRowIndex;
                    
                    // データグリッド表示
                    GetDataGridView();
                    // GetDataGridView already calls SetDataGridView after a successful fill, so
                    // this is a second call; it also runs when the load returned early.
                    SetDataGridView();

					// 抽出行を元にもどす
                    for (int i = 0; i < 60; i++)
                    {
                        bc[i].Text = selectData[i];
                    }

					// 抽出行再表示
					// CTRL+Fボタンが発行
                    toolStripButton3.PerformClick();

	             	// The old top row is restored only if it still exists; with crow 12 and 10
	             	// rows left, the scroll position is not changed.
	             	if ( crow >= 0 && dataGridView1.RowCount > crow )
						dataGridView1.FirstDisplayedScrollingRowIndex = crow;
                }
            }
        }
        #endregion


        /// <summary>
        /// 行ダブルクリック
        /// </summary>
		private void dataGridView1_DoubleClick(object sender, EventArgs e) 
		{
			// Double-clicking a row does the same as choosing 変更.
			変更ToolStripMenuItem_Click( sender, e ); 
		}


        /// <summary>
        /// 変更ボタン押下
        /// </summary>
		private void 変更ToolStripMenuItem_Click(object sender, EventArgs e) 
        {
            using ( Form09 f = new Form09(bTermUpdate))
            {
                // The key comes from the current row: 端末名称 in terminal mode, 利用者ID in user mode.
                // An empty key skips the dialog entirely.
                f.form_Init(iniFile.iniFileName, true);

                // 利用者IDをとっている
                if ( bTermUpdate )
                     f.sid = ViewHelper.dataGridToColumnData( dataGridView1, "端末名称");
                else f.sid = ViewHelper.dataGridToColumnData( dataGridView1, "利用者ID");

                // 利用IDが空の場合は処理しない
                if (f.sid != string.Empty)
                {
                    DialogResult ret = f.ShowDialog( this );

                    if (ret != DialogResult.Cancel)
                    {
						// 更新処理
                        string[] selectData = new string[60];
                        for (int i = 0; i < 60; i++)
                        {
                            selectData[i] = bc[i].Text;
                        }

						// 抽出行はトップ行ではない場合
						int crow = dataGridView1.FirstDisplayedScrollingRowIndex;

                        // データグリッド表示
                        GetDataGridView();
                        SetDataGridView();

						// 抽出行を元にもどす
                        for (int i = 0; i < 60; i++)
                        {
                            bc[i].Text = selectData[i];
                        }

						// 抽出行再表示
						// CTRL+Fボタンが発行
                        toolStripButton3.PerformClick();

						if ( crow >= 0 && dataGridView1.RowCount > crow )
							dataGridView1.FirstDisplayedScrollingRowIndex = crow;
                    }
                }
            }
        }


        /// <summary>
        /// 無効ボタン押下
        /// </summary>
		private void 無効ToolStripMenuItem_Click(object sender, EventArgs e) 
        {
            string[] wsql = new string[1];
            // With no current cell there is no row to update.
            if ( dataGridView1.CurrentCell == null ) return;   // 行の選択なし

			try 
			{
				using ( new CCursor( this ) )
				{
					wSrv = dbsvex.SetDataServer( this, "orcl_rentanex", "" );
					// Unlike the loader, the connection is checked with IsServiceError before the
					// statement runs.
					if ( dbsvex.IsServiceError( wSrv ) ) return;

					if ( bTermUpdate )
					{
						// 端末検索
                        wsql[0] = " update DBB_TERM set INVALID = 1, UPYMD = " + wSrv.sysdate1();
						// The key is escaped and quoted. UPYMD gets the SQL text returned by
						// wSrv.sysdate1().
						wsql[0] += " where TERM_NAME = '" + EscapeSql( ViewHelper.dataGridToColumnData( dataGridView1, "端末名称") ) + "'";
					}
					else 
					{
						// 利用者検索
                        wsql[0] = " update DBB_USER set INVALID = 1, UPYMD = " + wSrv.sysdate1();
						wsql[0] += " where USER_ID = '" + EscapeSql( ViewHelper.dataGridToColumnData( dataGridView1, "利用者ID") ) + "'";
					}
					
					wSrv.ExecuteNonQuery( wsql );
					if ( IsDBError( this, wSrv ) ) return;

					// 抽出行を元にもどす
					int crow = dataGridView1.CurrentCell.RowIndex;
					// Only the 有無 cell of the current row is updated, so the grid is not reloaded
					// and the filter and scroll position stay as they are.
					dataGridView1[ "有無", crow ].Value = "×";
				}
        	}
			catch ( Exception except ) 
			{
				errinfo.MsgShow( this, except );
			}
        }


        /// <summary>
        /// 有効ボタン押下
        /// </summary>
		private void 有効ToolStripMenuItem_Click(object sender, EventArgs e) 
        {
            string[] wsql = new string[1];
            if ( dataGridView1.CurrentCell == null ) return;   // 行の選択なし

			try 
			{
				using ( new CCursor( this ) )
				{
					wSrv = dbsvex.SetDataServer( this, "orcl_rentanex", "" );
					if ( dbsvex.IsServiceError( wSrv ) ) return;

					if ( bTermUpdate )
					{
						// 端末検索
                        wsql[0] = " update DBB_TERM set INVALID = 0, UPYMD = " + wSrv.sysdate1();
						wsql[0] += " where TERM_NAME = '" + EscapeSql( ViewHelper.dataGridToColumnData( dataGridView1, "端末名称") ) + "'";
					}
					else 
					{
						// 利用者検索
                        wsql[0] = " update DBB_USER set INVALID = 0, UPYMD = " + wSrv.sysdate1();
						wsql[0] += " where USER_ID = '" + EscapeSql( ViewHelper.dataGridToColumnData( dataGridView1, "利用者ID") ) + "'";
					}

					wSrv.ExecuteNonQuery( wsql );
					if ( IsDBError( this, wSrv ) ) return;

					// 抽出行を元にもどす
					int crow = dataGridView1.CurrentCell.RowIndex;
					// Same as the 無効 handler but with INVALID = 0, and the cell is set to ○.
					dataGridView1[ "有無", crow ].Value = "○";
				}
        	}
			catch ( Exception except ) 
			{
				errinfo.MsgShow( this, except );
			}
        }


        /// <summary>
        /// 右クリック押下
        /// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			// In terminal mode the add item is hidden every time the menu opens. bTermUpdate never
			// changes, so the item is never shown again.
			if ( bTermUpdate ) 追加ToolStripMenuItem.Visible = false;
		}

		/// <summary>
		/// 削除ボタン押下
		/// </summary>
		private void 削除ToolStripMenuItem_Click(object sender, EventArgs e) 
        {
            // 削除大丈夫？yesと押された場合処理開始
            if ( MessageYesNo("削除します。よろしいですか？") != DialogResult.Yes ) return;

            // Runs only after the Yes confirmation. The row key is read inside the try block, so
            // errors from it go to errinfo.
            string[] wsql = new string[1];

			try 
			{
				using ( new CCursor( this ) )
				{
					wSrv = dbsvex.SetDataServer( this, "orcl_rentanex", "" );
					if ( dbsvex.IsServiceError( wSrv ) ) return;

					// 削除
					if ( bTermUpdate )
					{
                        wsql[0] = "delete from DBB_TERM where TERM_NAME = '" + EscapeSql( ViewHelper.dataGridToColumnData( dataGridView1, "端末名称") ) + "'";
					}
					else 
					{
                        wsql[0] = "delete from DBB_USER where USER_ID = '" + EscapeSql( ViewHelper.dataGridToColumnData( dataGridView1, "利用者ID") ) + "'";
					}
					
					wSrv.ExecuteNonQuery( wsql );
					if ( IsDBError( this, wSrv ) ) return;

					// 更新処理
                    string[] selectData = new string[60];
                    for (int i = 0; i < 60; i++)
                    {
                        selectData[i] = bc[i].Text;
                    }

					// 抽出行はトップ行ではない場合
					int crow = dataGridView1.FirstDisplayedScrollingRowIndex;
                    
                    // データグリッド表示
                    GetDataGridView();
                    // The save, reload and restore sequence is the same as in the add and edit
                    // handlers.
                    SetDataGridView();

					// 抽出行を元にもどす
                    for (int i = 0; i < 60; i++)
                    {
                        bc[i].Text = selectData[i];
                    }

					// 抽出行再表示
					// CTRL+Fボタンが発行
                    toolStripButton3.PerformClick();

	                if ( dataGridView1.RowCount > crow )
						dataGridView1.FirstDisplayedScrollingRowIndex = crow;
				}
        	}
			catch ( Exception except ) 
			{
				errinfo.MsgShow( this, except );
			}
        }


		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the context menu, so disposing it also releases the menu items.
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// splitContainer1 and the grid come from the base form. This code builds the five menu
		/// items, wires their Click events, and attaches Load and Opening; the default Text is
		/// replaced on load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.追加ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.変更ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.無効ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.有効ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.削除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Size = new System.Drawing.Size( 861, 436 );
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.追加ToolStripMenuItem,
			this.変更ToolStripMenuItem,
			this.無効ToolStripMenuItem,
			this.有効ToolStripMenuItem,
			this.削除ToolStripMenuItem} );
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size( 99, 114 );
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenuStrip1_Opening );
			// 
			// 追加ToolStripMenuItem
			// 
			this.追加ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Add;
			this.追加ToolStripMenuItem.Name = "追加ToolStripMenuItem";
			this.追加ToolStripMenuItem.Size = new System.Drawing.Size( 98, 22 );
			this.追加ToolStripMenuItem.Text = "追加";
			this.追加ToolStripMenuItem.Click += new System.EventHandler( this.追加ToolStripMenuItem_Click );
			// 
			// 変更ToolStripMenuItem
			// 
			this.変更ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Modify;
			this.変更ToolStripMenuItem.Name = "変更ToolStripMenuItem";
			this.変更ToolStripMenuItem.Size = new System.Drawing.Size( 98, 22 );
			this.変更ToolStripMenuItem.Text = "変更";
			this.変更ToolStripMenuItem.Click += new System.EventHandler( this.変更ToolStripMenuItem_Click );
			// 
			// 無効ToolStripMenuItem
			// 
			this.無効ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Back;
			this.無効ToolStripMenuItem.Name = "無効ToolStripMenuItem";
			this.無効ToolStripMenuItem.Size = new System.Drawing.Size( 98, 22 );
			this.無効ToolStripMenuItem.Text = "無効";
			this.無効ToolStripMenuItem.Click += new System.EventHandler( this.無効ToolStripMenuItem_Click );
			// 
			// 有効ToolStripMenuItem
			// 
			this.有効ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Next;
			this.有効ToolStripMenuItem.Name = "有効ToolStripMenuItem";
			this.有効ToolStripMenuItem.Size = new System.Drawing.Size( 98, 22 );
			this.有効ToolStripMenuItem.Text = "有効";
			this.有効ToolStripMenuItem.Click += new System.EventHandler( this.有効ToolStripMenuItem_Click );
			// 
			// 削除ToolStripMenuItem
			// 
			this.削除ToolStripMenuItem.Image = global::SecondaryUse.Properties.Resources.Delete;
			this.削除ToolStripMenuItem.Name = "削除ToolStripMenuItem";
			this.削除ToolStripMenuItem.Size = new System.Drawing.Size( 98, 22 );
			this.削除ToolStripMenuItem.Text = "削除";
			this.削除ToolStripMenuItem.Click += new System.EventHandler( this.削除ToolStripMenuItem_Click );
			// 
			// Form08
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 861, 475 );
			this.Name = "Form08";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SecondaryUse利用者";
			this.Load += new System.EventHandler( this.Form8_Load );
			this.Controls.SetChildIndex( this.splitContainer1, 0 );
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout( false );
			this.contextMenuStrip1.ResumeLayout( false );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion
    }
}
