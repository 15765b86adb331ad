/*
 * Lets the user pick a serial port when the caller passes no fixed port, and otherwise closes at
 * once, leaving the given port in ComPort. The constructor decides whether auto mode applies.
 * Form_Load then runs DoRefresh, which asks DragonFlySkin for FTDI ports first and falls back to
 * plain COM ports, and Form_Resize switches the layout to match. A single FTDI port is taken
 * without showing the dialog; otherwise the form shows itself until OK or Cancel closes it, and
 * callers read ComPort and IsCancel afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using ELVINIX.DragonFlySkin;

namespace ELVINIX.FireFly
{
    public class ComPortSelect : System.Windows.Forms.Form
    {
        private IContainer components;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cboComPorts;
        private System.Windows.Forms.ColumnHeader lvicCom;
        private System.Windows.Forms.ColumnHeader lvicOption;
        private System.Windows.Forms.ColumnHeader lvicSN;
        public System.Windows.Forms.ListView lstFTDI;
        private System.Windows.Forms.Button cmdRefresh;

		/// <summary>
		/// Holds the port passed in, the chosen item's text after OK, or an empty string after
		/// Cancel.
		/// </summary>
		public string ComPort;
		public bool IsCancel = false;

        private bool _bIsAuto; // Auto means never open the UI if we only have one port
        private bool _IsUsingFTDI = false;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComPortSelect));
            this.cboComPorts = new System.Windows.Forms.ComboBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lstFTDI = new System.Windows.Forms.ListView();
            this.lvicCom = new System.Windows.Forms.ColumnHeader();
            this.lvicOption = new System.Windows.Forms.ColumnHeader();
            this.lvicSN = new System.Windows.Forms.ColumnHeader();
            this.cmdRefresh = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cboComPorts
            // 
            this.cboComPorts.FormattingEnabled = true;
            this.cboComPorts.Location = new System.Drawing.Point(6, 63);
            this.cboComPorts.Name = "cboComPorts";
            this.cboComPorts.Size = new System.Drawing.Size(179, 21);
            this.cboComPorts.TabIndex = 0;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(6, 138);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(58, 27);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(126, 138);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(58, 27);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(161, 52);
            this.label1.TabIndex = 3;
            this.label1.Text = "Using COM Port Auto Mode.\r\nMore than one NGR is detected.\r\n\r\nPlease select a COM P" +
                "ort:";
            // 
            // lstFTDI
            // 
            this.lstFTDI.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvicCom,
            this.lvicOption,
            this.lvicSN});
            this.lstFTDI.FullRowSelect = true;
            this.lstFTDI.GridLines = true;
            this.lstFTDI.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstFTDI.Location = new System.Drawing.Point(6, 181);
            this.lstFTDI.MultiSelect = false;
            this.lstFTDI.Name = "lstFTDI";
            this.lstFTDI.ShowGroups = false;
            this.lstFTDI.Size = new System.Drawing.Size(179, 79);
            this.lstFTDI.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstFTDI.TabIndex = 5;
            this.lstFTDI.UseCompatibleStateImageBehavior = false;
            this.lstFTDI.View = System.Windows.Forms.View.Details;
            this.lstFTDI.Visible = false;
            // 
            // lvicCom
            // 
            this.lvicCom.Text = "COM";
            this.lvicCom.Width = 44;
            // 
            // lvicOption
            // 
            this.lvicOption.Text = "Option";
            this.lvicOption.Width = 46;
            // 
            // lvicSN
            // 
            this.lvicSN.Text = "SerialNumber";
            this.lvicSN.Width = 85;
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdRefresh.Location = new System.Drawing.Point(66, 138);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(58, 27);
            this.cmdRefresh.TabIndex = 6;
            this.cmdRefresh.Text = "&Refresh";
            this.cmdRefresh.UseVisualStyleBackColor = true;
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // ComPortSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(191, 325);
            this.Controls.Add(this.cmdRefresh);
            this.Controls.Add(this.lstFTDI);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cboComPorts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ComPortSelect";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select A COM Port";
            this.Load += new System.EventHandler(this.Form_Load);
            this.Resize += new System.EventHandler(this.Form_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Shows only one of the combo and the FTDI list, always in the combo's slot, with all
        /// three buttons lined up 10 pixels below it and a fixed form height for each mode.
        /// </summary>
        private void Form_Resize(object sender, EventArgs e)
        {
            if( _IsUsingFTDI )
            {
                cboComPorts.Visible = false;
                lstFTDI.Visible = true;
                lstFTDI.Top = cboComPorts.Top;

                cmdOK.Top = lstFTDI.Top + lstFTDI.Height + 10;
                this.Height = 210;
            }
            else
            {
                cboComPorts.Visible = true;
                lstFTDI.Visible = false;

                cmdOK.Top = cboComPorts.Top + cboComPorts.Height + 10;
                this.Height = 156;
            }

            cmdRefresh.Top = cmdOK.Top;
            cmdCancel.Top = cmdOK.Top;
        }

        #region ** Public Property Methods **

        /// <summary>
        /// DoRefresh overwrites this on every scan, so a value set from outside lasts only until
        /// the next refresh.
        /// </summary>
        public bool IsUsingFTDI
        {
            get { return _IsUsingFTDI; }
            set { _IsUsingFTDI = value; }
        }

        #endregion     


		public ComPortSelect( string port )
		{
			InitializeComponent( );
			ComPort = ( port );

            string portUpp = null;
            if( ComPort != null )
            {
                portUpp = ComPort.Trim().ToUpper();
            }
            // Auto mode covers null and, after trimming and upper-casing, "", "0", "COM0" and
            // "COMAUTO"; for example " com0 " becomes "COM0" and selects auto, while "COM3" keeps
            // the given port.
            _bIsAuto = ( ComPort == null || portUpp == "COM0" || portUpp == "" || portUpp == "COMAUTO" || portUpp == "0");
		}

		private void Form_Load( object sender, System.EventArgs e )
		{
            // A fixed port needs no choice, so the form closes before showing and ComPort keeps
            // the constructor's value.
            if (!_bIsAuto)
            {
                this.Close();
                return;
            }

			StartPosition = FormStartPosition.CenterParent;

            DoRefresh( sender, e );

            // Only the FTDI list is counted; in COM mode that list stays empty, so the dialog is
            // shown even for a single COM port.
            if( lstFTDI.Items.Count == 1 )
            {
                ComPort = lstFTDI.Items[ 0 ].Text;
                this.Close( );
            }
            else
            {
                Show();
                // Brings the window to the front and pumps messages every 500 ms until an OK or
                // Cancel click closes it and Visible turns false, so Load does not return before a
                // choice is made.
                do
                {
                    BringToFront();
                    Activate();
                    Thread.Sleep( 500 );
                    System.Windows.Forms.Application.DoEvents();
                }
                while( Visible );
            }
		}


        private void cmdOK_Click( object sender, System.EventArgs e )
		{
            if( _IsUsingFTDI )
            {
                // Nothing happens if nothing is selected in the list.
                if( lstFTDI.SelectedItems.Count == 0 )
                {
                    return;
                }
                ComPort = lstFTDI.SelectedItems[0].Text;
            }
            else
            {
                if( cboComPorts.SelectedItem == null )
                {
                    return;
                }
                ComPort = cboComPorts.SelectedItem.ToString();
            }

			IsCancel = false;
			this.Close( );
		}

		private void cmdCancel_Click( object sender, System.EventArgs e )
		{
			// Escape also reaches this handler, because the form's CancelButton is cmdCancel.
			ComPort = "";
			IsCancel = true;
			this.Close( );
		}


		private void DoRefresh( object sender, System.EventArgs e )
		{
			cmdRefresh.Enabled = false;
			cmdOK.Enabled = false;
			cmdCancel.Enabled = false;
			Thread.Sleep(0);
			System.Windows.Forms.Application.DoEvents();


			try
			{
				string[] pPorts;

                _IsUsingFTDI = DragonFlySkin.DragonFlySkin.GetFTDIPorts( out pPorts );

                if( !_IsUsingFTDI )
                {
                    DragonFlySkin.DragonFlySkin.GetCOMPorts( out pPorts );
                }

                Form_Resize( sender, e );

                if( _IsUsingFTDI )
                {
                    // Int32.MaxValue stands for no previous selection: the Count > index test
                    // below then fails and item 0 is picked. For example, if item 2 was selected
                    // and the new scan finds two ports, 2 is not below 2, so item 0 is selected
                    // instead.
                    int index = Int32.MaxValue;
                    if( lstFTDI.SelectedItems.Count > 0 )
                    {
                        index = lstFTDI.SelectedItems[0].Index;
                    }

                    lstFTDI.Items.Clear();
                    Thread.Sleep( 0 );
                    System.Windows.Forms.Application.DoEvents();
                    
                    for( int i = 0; i < pPorts.Length; i++ )
                    {
                        string port = pPorts[i];
                        string option = "[TBD]";
                        string sn = "[TBD]";

                        ListViewItem li = new ListViewItem( port );
                        li.SubItems.Add( option );
                        li.SubItems.Add( sn );

                        lstFTDI.Items.Add( li );
                    }

                    if( lstFTDI.Items.Count > 0 )
                    {
                        if( lstFTDI.Items.Count > index ) 
                        {
                            lstFTDI.Items[index].Selected = true;
                            lstFTDI.Items[index].Focused = true;
                        }
                        else
                        {
                            lstFTDI.Items[0].Selected = true;
                            lstFTDI.Items[0].Focused = true;

                        }
                    }
                }
                else
                {
                    cboComPorts.Items.Clear();
                    cboComPorts.Items.AddRange( pPorts );
                    // With an empty port array this assignment throws, and the catch below absorbs
                    // it, leaving the combo empty.
                    cboComPorts.SelectedIndex = 0;
                }
			}
			catch( Exception )
			{
			}

			// Runs whether or not the scan threw, because the catch swallows every exception, so
			// the buttons are re-enabled either way.
			cmdRefresh.Enabled = true;
			cmdOK.Enabled = true;
			cmdCancel.Enabled = true;
			Thread.Sleep(0);
			System.Windows.Forms.Application.DoEvents();
		}

		private void cmdRefresh_Click( object sender, System.EventArgs e )
		{
			DoRefresh( sender, e );
		}
	}
}
