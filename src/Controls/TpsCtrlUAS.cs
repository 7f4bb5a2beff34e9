using System;
using System.Collections;
using System.Drawing;
using ABB.Robotics.Dcl;
using ABB.Robotics.Tps.Windows.Forms;
using ABB.Robotics.Tps.Resources;
using ABB.Robotics.WinCore.TPAppFwk.Base;

namespace ABB.Robotics.Tps.Controls
{
  /// <summary>
  /// UAS Logon dialog.
  /// </summary>
  internal class TpsCtrlUAS : ABB.Robotics.Tps.Windows.Forms.GTPUMasterDialog_Input1
  {
    private ABB.Robotics.Tps.Windows.Forms.ComboBox _comboBox1;
    private System.Windows.Forms.TextBox _userInputTextBox;
    private System.Windows.Forms.TextBox _textBox1;
    private ABB.Robotics.Tps.Windows.Forms.Button _button1;
    private ABB.Robotics.Tps.Windows.Forms.Button _UserInputSelectionButton;
    private System.Windows.Forms.Label _label1;
    private System.Windows.Forms.Label _label2;

    private readonly ITafTPDialogSite _iTafSite = null;
    private ABB.Robotics.Dcl.Controller _dclController = null;
    private ABB.Robotics.Tps.Resources.TpsResourceManager _tpsRM = null;

    private string _password = String.Empty;
    private string _newUser = String.Empty;


    internal string Password
    {
      get
      {
        return _password;
      }
      set
      {
        _password = value;
      }
    }
    internal string NewUser
    {
      get
      {
        return _newUser;
      }
      set
      {
        _newUser = value;
      }
    }

    /// <summary>
    /// The order matters: the controller and resource manager must exist before InitializeComponent
    /// reads strings, and _getUsers and ABBinit both need the controls it creates.
    /// </summary>
    public TpsCtrlUAS(Object tafsite)
    {
      try
      {
        _iTafSite = (ITafTPDialogSite)tafsite;

				_dclController = new ABB.Robotics.Dcl.Controller();
        _tpsRM = new TpsResourceManager();

        InitializeComponent();
        _initializeText();
        _getUsers();
        ABBinit();

        //Name is used by Test automation. Don't change it!
        Name = "LogInOut";
      }
      catch (GeneralException ege)
      {
				ABB.Robotics.Dcl.ExceptionHelp.ReThrowException(this, "TpsCtrlUAS", ege);
      }
      catch (System.Exception e)
      {
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException(this, "TpsCtrlUAS", e);
      }
    }

    /// <summary>
    /// Copies the typed text into Password, so text typed straight into the box counts as well as
    /// text set through the AlphaPad.
    /// </summary>
    public void UpDatePassword()
    {      
      _password = _textBox1.Text;
    }

    #region Initialzie
    /// <summary>
    /// Initialize the text in labels...
    /// </summary>
    private void _initializeText()
    {
      try 
      {
        LabelAction.Text = _tpsRM.GetString("VIEWUAS_TXT_DESCR");
        LabelDescription.Text = _tpsRM.GetString("VIEWUAS_TXT_UASEX");

        LabelItem.Text = string.Empty;
        LabelItemType.Text = string.Empty;
      }
      catch (System.Exception e) 
      {
        ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "_initializeText", 
										e);
      }
    }
    /// <summary>
    /// Up to seven users are shown in the combo box; more than seven use the text box with the
    /// "..." selection button. With no users, all three stay hidden and NewUser stays empty.
    /// </summary>
    private void _getUsers()
    {
			try
			{
				this._comboBox1.Visible = false;
				this._userInputTextBox.Visible = false;
				this._UserInputSelectionButton.Visible = false;

				ArrayList userList = this._dclController.GetUserList();
				int nUsers = userList.Count;

				if (nUsers > 0)
				{
					// For example, with 8 users the text box shows the first user, and the full
					// list is only reachable through the selection dialog.
					if (nUsers > 7)
					{
						this._userInputTextBox.Visible = true;
						this._UserInputSelectionButton.Visible = true;
						this._userInputTextBox.Text = userList[0].ToString();
						// Setting Text above already raises TextChanged, which sets _newUser; this
						// line sets it again directly.
						this._newUser = this._userInputTextBox.Text;
					}
					else
					{
						this._comboBox1.Visible = true;

						foreach (string user in userList)
						{
							this._comboBox1.Items.Add(user);
						}
						// This raises SelectedIndexChanged, so _onUserChanged sets NewUser to the
						// first user.
						this._comboBox1.SelectedIndex = 0;
					}
				}
			}
			catch (GeneralException ege)
			{
				ABB.Robotics.Dcl.ExceptionHelp.ReThrowException(this, "_getUsers", ege);
			}
			catch (System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "_getUsers", 
													e);
			}
    }
    #endregion
    protected override void Dispose( bool disposing )
    {
			try
			{
				if( disposing )
				{
					this._comboBox1.Dispose();
					this._userInputTextBox.Dispose();
					this._textBox1.Dispose();
					this._button1.Dispose();
					this._label1.Dispose();
					this._label2.Dispose();
					
					// The null check and reset below keep a repeated Dispose from disposing the
					// controller twice.
					if (this._dclController != null)
					{
						this._dclController.Dispose();
						//
						// To indicate that the dclController is no longer in use.
						//
						this._dclController = null;
					}
				}
				base.Dispose( disposing );
			}
			catch (System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "Dispose", 
													e);
			}
    }

    /// <summary>
    /// The combo box and the user text box share one location; _getUsers makes only one of them
    /// visible. Menu item 0 is the default user and item 1 is login, and other classes reach them
    /// by these indexes.
    /// </summary>
    private void InitializeComponent()
    {
			try
			{
				// MenuCommon
				//
				this.Menu = new ABB.Robotics.Tps.Windows.Forms.MainMenu();
				
				// ComboBox1
				//
				this._comboBox1 = new ABB.Robotics.Tps.Windows.Forms.ComboBox();
				this._comboBox1.Location = new System.Drawing.Point(40, 50);
				this._comboBox1.Size = new System.Drawing.Size(350, 32);
				this._comboBox1.SelectedIndexChanged += new System.EventHandler (this._onUserChanged);

				this._userInputTextBox = new System.Windows.Forms.TextBox();
				this._userInputTextBox.Location = new System.Drawing.Point(40, 50);
				this._userInputTextBox.Size = new System.Drawing.Size(350, 32);
				this._userInputTextBox.TextChanged += new System.EventHandler (this._onUserChanged1);

				// TextBox1
				//
				this._textBox1 = new System.Windows.Forms.TextBox();
				this._textBox1.Location = new System.Drawing.Point(40, 150);
				this._textBox1.Size = new System.Drawing.Size(268, 32);
				this._textBox1.Font = ABB.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
				this._textBox1.PasswordChar = '*';
				this._textBox1.TextChanged += new System.EventHandler (this._textBox1_TextChanged);

				// Button1
				//
				this._button1 = new ABB.Robotics.Tps.Windows.Forms.Button();
				this._button1.Location = new System.Drawing.Point(320, 150);
				this._button1.Size = new System.Drawing.Size(74, 32);
				this._button1.Text = this._tpsRM.GetString("COMMON_TXT_FDLGABC");
				this._button1.Click += new System.EventHandler(this._btAlphaPad_Click);

				// UserDialogButton
				//
				this._UserInputSelectionButton = new ABB.Robotics.Tps.Windows.Forms.Button();
				this._UserInputSelectionButton.Location = new System.Drawing.Point(400, 50);
				this._UserInputSelectionButton.Size = new System.Drawing.Size(74, 32);
				this._UserInputSelectionButton.Text = "...";
				this._UserInputSelectionButton.Click += new System.EventHandler(this._UserInputSelectionButton_Click);

				// Label
				//
				this._label1 = new System.Windows.Forms.Label();
				this._label1.Location = new System.Drawing.Point(44, 10);
				this._label1.Size = new System.Drawing.Size(200, 32);
				this._label1.Font = ABB.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
				this._label1.Text = this._tpsRM.GetString("VIEWUAS_TXT_USER");

				// Label2
				//
				this._label2 = new System.Windows.Forms.Label();
				this._label2.Location = new System.Drawing.Point(40, 110);
				this._label2.Size = new System.Drawing.Size(200, 32);
				this._label2.Font = ABB.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
				this._label2.Text = this._tpsRM.GetString("VIEWUAS_TXT_PASSWORD");

				// TpsCtrlUAS
				//
				this.MainPanel.Controls.Add(_label2);
				this.MainPanel.Controls.Add(_label1);
				this.MainPanel.Controls.Add(_button1);
				this.MainPanel.Controls.Add(_textBox1);
				this.MainPanel.Controls.Add(_comboBox1);
				this.MainPanel.Controls.Add(_userInputTextBox);
				this.MainPanel.Controls.Add(_UserInputSelectionButton);

				this.Text = this._tpsRM.GetString("VIEWUAS_TXT_UASEX");
				
				this.Icon = this._tpsRM.GetImage("login_16.png");

				//MenuCommon
				//
				ABB.Robotics.Tps.Windows.Forms.MenuItem menuitem = new
					ABB.Robotics.Tps.Windows.Forms.MenuItem();
				menuitem.Text = this._tpsRM.GetString("VIEWUAS_TXT_DEFUSER");
				menuitem.Enabled = true;
				this.Menu.MenuItems.Add(menuitem);

				ABB.Robotics.Tps.Windows.Forms.MenuItem menuitem1 = new
					ABB.Robotics.Tps.Windows.Forms.MenuItem();
				menuitem1.Text = this._tpsRM.GetString("VIEWUAS_TXT_LOGIN");
				menuitem1.Enabled = false;
				menuitem1.DockToRight = true;
				this.Menu.MenuItems.Add(menuitem1);
			}
			catch (System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "InitializeComponent", 
													e);
			}
    }

    /// <summary>
    /// Test automation finds these controls by name.
    /// </summary>
    private void ABBinit()
    {
      //For test automation. Don't change name!
      _comboBox1.Name = "LogInOutUserCbox";
      _button1.Name = "LogInOutAbcBtn";
    }

    private void _onUserChanged (object sender, System.EventArgs e)
    {
			try
			{
				this._newUser = this._comboBox1.SelectedItem.ToString();
				// Changing user clears the password so it is never sent for another user; the
				// clear also disables Login through _textBox1_TextChanged.
				this._textBox1.Text = string.Empty;
				this._password = string.Empty;
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onUserChanged", except);
			}
    }

		private void _onUserChanged1 (object sender, System.EventArgs e)
		{
			try
			{
				this._newUser = this._userInputTextBox.Text;
				// Same rule as for the combo box: a new user name empties the password.
				this._textBox1.Text = string.Empty;
				this._password = string.Empty;
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onUserChanged1", except);
			}
		}
    /// <summary>
    /// The pad opens with the current password, and its result is applied only in
    /// _OnAlphapad_Closed.
    /// </summary>
    private void _btAlphaPad_Click (object sender, System.EventArgs e)
    {
			try
			{
				bool colsVisible = true;
				AlphaPad dd = new AlphaPad(colsVisible);
				dd.Closing += new System.ComponentModel.CancelEventHandler(this._OnAlphapad_Closing);
				dd.Closed += new EventHandler(this._OnAlphapad_Closed);
				dd.SelectedText = this._password;
				dd.ShowMe (this);
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_btAlphaPad_Click", except);
			}
    }

		private void _UserInputSelectionButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The dialog opens with the current user preselected.
				UsersSelectionDialog dlg = new UsersSelectionDialog(this._dclController, this._newUser);
				dlg.Closed += new EventHandler(this.aDialog_Closed);
				dlg.ShowMe (this);
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (
					this,
					"_UserInputSelectionButton_Click",
					except);
			}
		}

		private void aDialog_Closed(object sender, System.EventArgs e)
		{
			try
			{
				UsersSelectionDialog aUsersDialog = sender as UsersSelectionDialog;
				if (aUsersDialog != null)
				{
					// Only OK changes the user. Setting the text box also raises _onUserChanged1,
					// and the dialog is disposed whatever the result.
					if (aUsersDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
					{
						this._newUser = aUsersDialog.NewUserName;
						this._textBox1.Text = string.Empty;
						this._userInputTextBox.Text = this._newUser;
					}
					aUsersDialog.Dispose();
				}
			}
			catch (System.Exception e1)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (
					this,
					"aDialog_Closed",
					e1);
			}
		}

    private void _OnAlphapad_Closing (object sender, System.ComponentModel.CancelEventArgs e)
    {
			try
			{
				AlphaPad AlphaPad = (AlphaPad)sender;
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_OnAlphaPad_Closing", except);
			}
    }

    //The alphapad-dialog is closing...
    private void _OnAlphapad_Closed (object sender, System.EventArgs e)
    {
			try
			{
					ABB.Robotics.Tps.Windows.Forms.AlphaPad AlphaPad = 
					sender as ABB.Robotics.Tps.Windows.Forms.AlphaPad;

				if (AlphaPad.DialogResult == System.Windows.Forms.DialogResult.OK) 
				{
					// Leading and trailing spaces typed on the pad are dropped from the password.
					this._password = AlphaPad.SelectedText.Trim();
					this._textBox1.Text = this._password;
				}
				AlphaPad.Dispose();
			}		
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_btAlphaPad_Closed", except);
			}
    }


    private void _textBox1_TextChanged(object sender, System.EventArgs e)
    {

      // Login (menu item 1) is enabled only while the password box is non-empty, so an empty
      // password can only be sent through the default user.
      if (_textBox1.Text.Length > 0)
      {
        Menu.MenuItems[1].Enabled = true;
      }
      else
      {
        Menu.MenuItems[1].Enabled = false;
      }
    }

  }
}
