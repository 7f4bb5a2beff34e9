/*
 * Shows a logon panel inside a dialog base class. The panel has a user picker, a masked password
 * box with an on-screen alpha pad, and a menu whose item 0 is the default-user entry and item 1 is
 * Login. The chosen user and password are kept in _newUser and _password, and the hosting forms
 * read them through NewUser and Password when Login is clicked. The constructor must run
 * InitializeComponent first, because _initializeText, _getUsers and ABBinit all touch the controls
 * it creates. Any change of user clears the password. The length of the password text decides
 * whether Login is enabled.
 */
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
    private ABB.Robotics.Tps.Windows.Forms.ComboBox _userComboBox;
    private System.Windows.Forms.TextBox _userInputTextBox;
    private System.Windows.Forms.TextBox _passwordTextBox;
    private ABB.Robotics.Tps.Windows.Forms.Button _alphaPadButton;
    private ABB.Robotics.Tps.Windows.Forms.Button _UserInputSelectionButton;
    private System.Windows.Forms.Label _userLabel;
    private System.Windows.Forms.Label _passwordLabel;

    private readonly ITafTPDialogSite _iTafSite = null;
    /// <summary>
    /// This controller belongs to the panel. It supplies the user list and is handed to
    /// UsersSelectionDialog. Dispose releases it and sets the field to null.
    /// </summary>
    private ABB.Robotics.Dcl.Controller _dclController = null;
    private ABB.Robotics.Tps.Resources.TpsResourceManager _tpsRM = null;

    /// <summary>
    /// Holds the password from the alpha pad or from UpDatePassword. Every user change sets it back
    /// to empty.
    /// </summary>
    private string _password = String.Empty;
    /// <summary>
    /// Holds the selected user name. It is written by the combo box, the free-text box and the
    /// selection dialog, whichever path is active.
    /// </summary>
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
    /// A GeneralException is passed to ReThrowException and any other exception to
    /// GenerateException, so setup failures do not leave silently.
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
    /// Typing into the text box does not update _password, so the hosts call this before reading
    /// Password. They skip it on Windows CE, where _password comes only from the alpha pad.
    /// </summary>
    public void UpDatePassword()
    {      
      _password = _passwordTextBox.Text;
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
    /// All three user inputs are hidden first, then one set is shown. For example, 12 users shows
    /// the text box holding the first name and the "..." button, while 3 users fills the combo box.
    /// With 0 users nothing is shown and _newUser stays empty.
    /// </summary>
    private void _getUsers()
    {
			try
			{
				this._userComboBox.Visible = false;
				this._userInputTextBox.Visible = false;
				this._UserInputSelectionButton.Visible = false;

				ArrayList userList = this._dclController.GetUserList();
				int nUsers = userList.Count;

				if (nUsers > 0)
				{
					// More than seven names switch from the combo list to the text box plus the
					// selection dialog.
					if (nUsers > 7)
					{
						this._userInputTextBox.Visible = true;
						this._UserInputSelectionButton.Visible = true;
						this._userInputTextBox.Text = userList[0].ToString();
						this._newUser = this._userInputTextBox.Text;
					}
					else
					{
						this._userComboBox.Visible = true;

						foreach (string user in userList)
						{
							this._userComboBox.Items.Add(user);
						}
						// Selecting index 0 raises SelectedIndexChanged, so _onUserChanged stores
						// the first user in _newUser.
						this._userComboBox.SelectedIndex = 0;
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
    /// <summary>
    /// When disposing is false, only the base class is called. The panel's own controls and
    /// controller are released only on an explicit dispose.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
			try
			{
				if( disposing )
				{
					this._userComboBox.Dispose();
					this._userInputTextBox.Dispose();
					this._passwordTextBox.Dispose();
					this._alphaPadButton.Dispose();
					this._userLabel.Dispose();
					this._passwordLabel.Dispose();
					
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
    /// The combo box and the user text box share the location (40,50); _getUsers makes sure only
    /// one of them is visible. The hosts attach their Click handlers by menu index, so the
    /// default-user item must stay at index 0 and Login at index 1. Login starts disabled until the
    /// password text becomes non-empty.
    /// </summary>
    private void InitializeComponent()
    {
			try
			{
				// MenuCommon
				//
				this.Menu = new ABB.Robotics.Tps.Windows.Forms.MainMenu();
				
				// UserComboBox
				//
				this._userComboBox = new ABB.Robotics.Tps.Windows.Forms.ComboBox();
				this._userComboBox.Location = new System.Drawing.Point(40, 50);
				this._userComboBox.Size = new System.Drawing.Size(350, 32);
				this._userComboBox.SelectedIndexChanged += new System.EventHandler (this._onUserChanged);

				this._userInputTextBox = new System.Windows.Forms.TextBox();
				this._userInputTextBox.Location = new System.Drawing.Point(40, 50);
				this._userInputTextBox.Size = new System.Drawing.Size(350, 32);
				this._userInputTextBox.TextChanged += new System.EventHandler (this._onUserInputChanged);

				// PasswordTextBox
				//
				this._passwordTextBox = new System.Windows.Forms.TextBox();
				this._passwordTextBox.Location = new System.Drawing.Point(40, 150);
				this._passwordTextBox.Size = new System.Drawing.Size(268, 32);
				this._passwordTextBox.Font = ABB.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
				this._passwordTextBox.PasswordChar = '*';
				this._passwordTextBox.TextChanged += new System.EventHandler (this._passwordTextBox_TextChanged);

				// AlphaPadButton
				//
				this._alphaPadButton = new ABB.Robotics.Tps.Windows.Forms.Button();
				this._alphaPadButton.Location = new System.Drawing.Point(320, 150);
				this._alphaPadButton.Size = new System.Drawing.Size(74, 32);
				this._alphaPadButton.Text = this._tpsRM.GetString("COMMON_TXT_FDLGABC");
				this._alphaPadButton.Click += new System.EventHandler(this._btAlphaPad_Click);

				// UserDialogButton
				//
				this._UserInputSelectionButton = new ABB.Robotics.Tps.Windows.Forms.Button();
				this._UserInputSelectionButton.Location = new System.Drawing.Point(400, 50);
				this._UserInputSelectionButton.Size = new System.Drawing.Size(74, 32);
				this._UserInputSelectionButton.Text = "...";
				this._UserInputSelectionButton.Click += new System.EventHandler(this._UserInputSelectionButton_Click);

				// UserLabel
				//
				this._userLabel = new System.Windows.Forms.Label();
				this._userLabel.Location = new System.Drawing.Point(44, 10);
				this._userLabel.Size = new System.Drawing.Size(200, 32);
				this._userLabel.Font = ABB.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
				this._userLabel.Text = this._tpsRM.GetString("VIEWUAS_TXT_USER");

				// PasswordLabel
				//
				this._passwordLabel = new System.Windows.Forms.Label();
				this._passwordLabel.Location = new System.Drawing.Point(40, 110);
				this._passwordLabel.Size = new System.Drawing.Size(200, 32);
				this._passwordLabel.Font = ABB.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
				this._passwordLabel.Text = this._tpsRM.GetString("VIEWUAS_TXT_PASSWORD");

				// TpsCtrlUAS
				//
				this.MainPanel.Controls.Add(_passwordLabel);
				this.MainPanel.Controls.Add(_userLabel);
				this.MainPanel.Controls.Add(_alphaPadButton);
				this.MainPanel.Controls.Add(_passwordTextBox);
				this.MainPanel.Controls.Add(_userComboBox);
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

    private void ABBinit()
    {
      //For test automation. Don't change name!
      _userComboBox.Name = "LogInOutUserCbox";
      _alphaPadButton.Name = "LogInOutAbcBtn";
    }

    private void _onUserChanged (object sender, System.EventArgs e)
    {
			try
			{
				this._newUser = this._userComboBox.SelectedItem.ToString();
				// Changing user clears the password so it is never sent for another user; the
				// clear also disables Login through _passwordTextBox_TextChanged.
				this._passwordTextBox.Text = string.Empty;
				this._password = string.Empty;
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onUserChanged", except);
			}
    }

		/// <summary>
		/// Every text change, including one made from code, updates _newUser and clears the
		/// password.
		/// </summary>
		private void _onUserInputChanged (object sender, System.EventArgs e)
		{
			try
			{
				this._newUser = this._userInputTextBox.Text;
				this._passwordTextBox.Text = string.Empty;
				this._password = string.Empty;
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onUserInputChanged", except);
			}
		}
    /// <summary>
    /// ShowMe does not hand back a result here; the entry is read in _OnAlphapad_Closed. The pad
    /// starts with the current _password.
    /// </summary>
    private void _btAlphaPad_Click (object sender, System.EventArgs e)
    {
			try
			{
				bool colsVisible = true;
				AlphaPad alphaPad = new AlphaPad(colsVisible);
				alphaPad.Closing += new System.ComponentModel.CancelEventHandler(this._OnAlphapad_Closing);
				alphaPad.Closed += new EventHandler(this._OnAlphapad_Closed);
				alphaPad.SelectedText = this._password;
				alphaPad.ShowMe (this);
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_btAlphaPad_Click", except);
			}
    }

		/// <summary>
		/// The dialog opens with the shared controller and the current user. Its choice is applied
		/// in _usersSelectionDialog_Closed.
		/// </summary>
		private void _UserInputSelectionButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				UsersSelectionDialog dlg = new UsersSelectionDialog(this._dclController, this._newUser);
				dlg.Closed += new EventHandler(this._usersSelectionDialog_Closed);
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

		private void _usersSelectionDialog_Closed(object sender, System.EventArgs e)
		{
			try
			{
				UsersSelectionDialog aUsersDialog = sender as UsersSelectionDialog;
				if (aUsersDialog != null)
				{
					// Only OK changes the user. Setting the text box also raises _onUserInputChanged,
					// and the dialog is disposed whatever the result.
					if (aUsersDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
					{
						this._newUser = aUsersDialog.NewUserName;
						this._passwordTextBox.Text = string.Empty;
						this._userInputTextBox.Text = this._newUser;
					}
					aUsersDialog.Dispose();
				}
			}
			catch (System.Exception e1)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (
					this,
					"_usersSelectionDialog_Closed",
					e1);
			}
		}

    private void _OnAlphapad_Closing (object sender, System.ComponentModel.CancelEventArgs e)
    {
			try
			{
				AlphaPad alphaPad = (AlphaPad)sender;
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_OnAlphapad_Closing", except);
			}
    }

    //The alphapad-dialog is closing...
    private void _OnAlphapad_Closed (object sender, System.EventArgs e)
    {
			try
			{
					ABB.Robotics.Tps.Windows.Forms.AlphaPad alphaPad = 
					sender as ABB.Robotics.Tps.Windows.Forms.AlphaPad;

				// Only OK is accepted. The entry is trimmed, so "  abc " becomes "abc". Writing it
				// to the box raises _passwordTextBox_TextChanged, which enables Login when the
				// entry is non-empty. The pad is disposed whatever the result.
				if (alphaPad.DialogResult == System.Windows.Forms.DialogResult.OK) 
				{
					this._password = alphaPad.SelectedText.Trim();
					this._passwordTextBox.Text = this._password;
				}
				alphaPad.Dispose();
			}		
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_OnAlphapad_Closed", except);
			}
    }


    /// <summary>
    /// Menu item 1 is Login. It is enabled exactly while the password box holds at least one
    /// character, whether that text was typed, set from the alpha pad, or cleared by a user change.
    /// </summary>
    private void _passwordTextBox_TextChanged(object sender, System.EventArgs e)
    {

      if (_passwordTextBox.Text.Length > 0)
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
