namespace SecondaryUse {
    partial class FeliCa {
        private System.ComponentModel.IContainer components;

        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FeliCa ) );
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            ( (System.ComponentModel.ISupportInitialize)( this.errorProvider1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Size = new System.Drawing.Size( 108, 29 );
            this.label1.Text = "devenv";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler( this.backgroundWorker1_DoWork );
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler( this.backgroundWorker1_RunWorkerCompleted );
            // 
            // FeliCa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "$this.BackgroundImage" ) ) );
            this.ClientSize = new System.Drawing.Size( 494, 411 );
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.KeyPreview = true;
            this.Name = "FeliCa";
            this.Text = "devenv";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.FeliCa_FormClosing );
            this.Load += new System.EventHandler( this.FeliCa_Load );
            this.Controls.SetChildIndex( this.label3, 0 );
            this.Controls.SetChildIndex( this.btnDataPunch, 0 );
            this.Controls.SetChildIndex( this.label2, 0 );
            this.Controls.SetChildIndex( this.btnExit, 0 );
            this.Controls.SetChildIndex( this.textBox2, 0 );
            this.Controls.SetChildIndex( this.textBox1, 0 );
            this.Controls.SetChildIndex( this.label1, 0 );
            this.Controls.SetChildIndex( this.label4, 0 );
            ( (System.ComponentModel.ISupportInitialize)( this.errorProvider1 ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
