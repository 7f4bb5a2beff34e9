/*
 * Hosts the logon panel in two ways: TpsFormUAS is a 640x480 control, and TpsDialogUAS is a
 * 640x395 dialog closed through its dialog site. Each host creates its own controller and wires
 * panel menu item 0 to a logon with fixed default credentials, and item 1 to a logon with the
 * panel's NewUser and Password. If Logon throws a GeneralException, a warning box is shown and the
 * host stays open. If Logon succeeds, the host disposes its controller, queues StartSysItems on
 * the parent's thread and disposes itself. TpsDialogUAS also resets dialogs on connection events,
 * unhooks its handlers when closing and reports the close to its site. LogonInfo is a plain
 * user/password pair.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ABB.Robotics.WinCore.TPAppFwk.Base;
using ABB.Robotics.Dcl;
using ABB.Robotics.Tps.Resources;
using ABB.Robotics.Tps.Windows.Forms;

namespace ABB.Robotics.Tps.Controls
{
	/// <summary>
	/// TpsFormUAS Class
	/// </summary>
	public class TpsFormUAS : ABB.Robotics.Tps.Windows.Forms.TpsControl, ABB.Robotics.Taf.Base.ITacDialog
	{
    ITafSite _iTafSite=null;
    TpsCtrlUAS _cUAS = null;
    /// <summary>
    /// Used only for Logon, and released in _closeForm.
    /// </summary>
    ABB.Robotics.Dcl.Controller _dclController = null;
		ABB.Robotics.Tps.Resources.TpsResourceManager _tpsRM = null;

    string _newUser = String.Empty;
    string _password = String.Empty;
		
		public TpsFormUAS(object tafsite)
		{
      try
      {
        _iTafSite = (ITafSite)tafsite;

				_tpsRM = new TpsResourceManager();
  			_dclController = new ABB.Robotics.Dcl.Controller();
      
        // The panel is created inside InitializeComponent, so _iTafSite must already be set at
        // this point to be passed on.
        InitializeComponent();
      }
      catch (GeneralException ege)
      {
        ABB.Robotics.Dcl.ExceptionHelp.ReThrowException (this, "TpsFormUAS", 
             ege);
      }
      catch(System.Exception e)
      {
       	ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "TpsFormUAS", 
			 																			e);
      }
		}

    //Create all objects manually
    private void InitializeComponent()
    {
			try
			{
				this.Size = new System.Drawing.Size(640,480);
				this.Location = new System.Drawing.Point (0,0);
				this.BackColor = System.Drawing.Color.White;

				this._cUAS = new TpsCtrlUAS(this._iTafSite);
				this._cUAS.Location = new System.Drawing.Point(0,0);

				this._cUAS.Closed += new System.EventHandler(this._closeForm);
				this._cUAS.Menu.MenuItems[0].Click += new EventHandler(this._onDefaultUser);
				this._cUAS.Menu.MenuItems[1].Click += new EventHandler(this._onLogin);

				//Add all controls.
				this.Controls.Add(_cUAS);
			}
			catch (GeneralException ege)
			{
				ABB.Robotics.Dcl.ExceptionHelp.ReThrowException (this, "InitializeComponent", 
					ege);
			}
			catch(System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "InitializeComponent", 
					e);
			}
    }

    // Close the dialog
    private void _closeForm(object sender, EventArgs e)
    {
			try
			{
				// The return inside the try still runs the finally block. The form is therefore
				// disposed and the cursor restored both on success and after a handled exception.
				Cursor.Current = Cursors.WaitCursor;

				if (_dclController != null)
				{
					_dclController.Dispose();
					//
					// To indicate that the dclController is no longer in use.
					//
					_dclController = null;
				}
				// restart of systeminformation is performed asynchronously
				this.Parent.BeginInvoke(new WaitCallback(StartSysItems), new object[]{this._iTafSite});
				return;
			}
			catch(Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException(this, "_closeForm", except);
			}
			finally
			{
			this.Dispose();
				Cursor.Current = Cursors.Default;
			}
    }

		// GUI-dependent part of Systeminformation start
		// called asynchronously by BeginInvoke
		private static void StartSysItems(object obj)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// If the argument is not an ITafSite, the method only writes a trace line and
				// starts nothing.
				ITafSite iT = obj as ITafSite;
				if (iT != null)
				{
					iT.StartSysItems();
				}
				else
				{
					NetTrace.Write("[TpsFormUAS] StartSysItems: site == null\n");
				}
			}
			catch (Exception except)
			{
				ExceptionHelp.HandleException("ABB.Robotics.Tps.Controls.TpsFormUAS", "StartSysItems", except);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		// OK-button clicked
		private void _onLogin(object sender, System.EventArgs e)
		{
			try
			{
        // On platforms other than Windows CE, the typed text is copied into Password first. On
        // Windows CE, Password holds what the alpha pad set.
        if (System.Environment.OSVersion.Platform !=  
             System.PlatformID.WinCE)
        {
          this._cUAS.UpDatePassword();
        }
				this._newUser = this._cUAS.NewUser;
				this._password = this._cUAS.Password;
				Login(this._newUser, this._password);
			}
			catch (Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onLogin", 
																	except);
			}
		}

		private void Login(string user, string password)
		{
			try
			{
				// If Logon throws a GeneralException, _closeForm is skipped and the warning box is
				// shown, so the user can try again with the same entries.
				this._dclController.Logon(user, password);
        _closeForm(this, EventArgs.Empty);
			}
			catch(ABB.Robotics.Dcl.GeneralException)
			{
				ABB.Robotics.Tps.Windows.Forms.GTPUMessageBox.Show(this,
					null,
					this._tpsRM.GetString("VIEWUAS_TXT_LOGINFAILMSG"),
					this._tpsRM.GetString("VIEWUAS_TXT_LOGINFAIL"), 
					MessageBoxIcon.Warning, MessageBoxButtons.OK);
			}
			catch (System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "Login", 
																	e);
			}
		}


		// Default user clicked
		private void _onDefaultUser(object sender, System.EventArgs e)
		{
			try
			{
				// Uses the same Login path, so a failed default logon also shows the warning and
				// leaves the form open.
				Login("Default User", "robotics");
			}
			catch (System.Exception e1)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onDefaultUser", 
																			 e1);
			}
		}

		public void OpenDialog ()
		{
		}

		/// <summary>
		/// Never produces a result object.
		/// </summary>
		public void CloseDialog (out object dialogResultObject)
		{
			dialogResultObject = null;
		}
	}

	/// <summary>
	/// TpsDialogUAS Class
	/// </summary>
	public class TpsDialogUAS : Tps.Windows.Forms.TpsControl, ABB.Robotics.Taf.Base.ITacDialog
	{
    ITafTPDialogSite _iTafSite = null;
    /// <summary>
    /// Set by Init and passed by reference to the site's CloseDialog when the dialog closes.
    /// </summary>
    TacContainerContext _parentContext = null;    
    TpsCtrlUAS _cUAS = null;
    ABB.Robotics.Dcl.Controller _dclController = null;
		ABB.Robotics.Tps.Resources.TpsResourceManager _tpsRM = null;

    string _newUser = String.Empty;
    string _password = String.Empty;

		public TpsDialogUAS(object tafsite)
		{
      try
      {
        _iTafSite = (ITafTPDialogSite)tafsite;

				_tpsRM = new TpsResourceManager();
  			_dclController = new ABB.Robotics.Dcl.Controller();
  			this.Size = new System.Drawing.Size (640,395);

        this._cUAS = new TpsCtrlUAS(this._iTafSite);
  			this.Controls.Add(_cUAS);

				// Connection and NetConnection share one handler, so either kind of reconnect
				// triggers the same reset.
				_dclController.Connection += new ABB.Robotics.Dcl.Controller.ConnectionHandler(_dclController_Restart);
				_dclController.NetConnection += 
				new ABB.Robotics.Dcl.Controller.ConnectionHandler (_dclController_Restart);

				this._cUAS.Menu.MenuItems[1].Click += new EventHandler(this._onLogin);
				this._cUAS.Menu.MenuItems[0].Click += new EventHandler(this._onDefaultUser);
			}
			catch (GeneralException ege)
			{
				ABB.Robotics.Dcl.ExceptionHelp.ReThrowException (this, "TpsDialogUAS", ege);
			}
			catch(System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "TpsDialogUAS", e);
			}
		}
		
		public void Init(TacContainerContext context) 
		{
			_parentContext = context;
		}
    
    //Applies an update and does a reset when a notification is received
    private void _dclController_Restart (object sender, 
      ABB.Robotics.Dcl.Controller.ConnectionArgs data)
    {
			try
			{
				// Only Connected or Reconnected leads to TPU.Reset; any other status is ignored.
				if (data.Status == 
					ABB.Robotics.Dcl.ConnectionStatus.Connected ||
					data.Status == 
					ABB.Robotics.Dcl.ConnectionStatus.Reconnected)
				{
					//To refresh set of dialogues
					ABB.Robotics.Dcl.TPU.Reset();
				}

			}
			catch (GeneralException ege)
			{
				ABB.Robotics.Dcl.ExceptionHelp.ReThrowException (this, 
					"_dclController_Restart", ege);
			}
			catch(System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, 
					"_dclController_Restart", e);
      }
    }

    private void Login(string user, string password)
    {
			try
			{
        this._dclController.Logon(user, password);
				_CloseDialog();
			}
			catch(ABB.Robotics.Dcl.GeneralException)
			{
				// The warning box is owned by the inner panel, while TpsFormUAS uses the host
				// itself as owner.
				ABB.Robotics.Tps.Windows.Forms.GTPUMessageBox.Show(_cUAS,
					null,
					this._tpsRM.GetString("VIEWUAS_TXT_LOGINFAILMSG"),
					this._tpsRM.GetString("VIEWUAS_TXT_LOGINFAIL"), 
					MessageBoxIcon.Warning, MessageBoxButtons.OK);
			}
			catch (System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "Login", e);
			}
    }

    // OK-knapp klickad.
    private void _onLogin(object sender, System.EventArgs e)
    {
			try
			{
        if (System.Environment.OSVersion.Platform !=  
             System.PlatformID.WinCE)
        {
          this._cUAS.UpDatePassword();
        }
				this._newUser = this._cUAS.NewUser;
				this._password = this._cUAS.Password;
        Login(this._newUser, this._password);
      }
			catch (System.Exception e1)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onLogin", e1);
			}
		}

    // Default user clicked
    private void _onDefaultUser(object sender, System.EventArgs e)
    {
			try
			{
				Login("Default User", "robotics");
			}
			catch (System.Exception e1)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException (this, "_onDefaultUser", 
																			 e1);
			}
		}

		// Closes this window and releases needed detections
		private void _CloseDialog()
		{
			// The order of steps matters. Menu handlers are removed and _cUAS is dropped first.
			// The connection handlers are removed before the controller is disposed, so no reset
			// arrives for a disposed controller. Next StartSysItems is queued and the site is told
			// to close the dialog. The finally block then disposes this control even when a step
			// failed.
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				object dialogResultObject = null;
				if (this._cUAS != null)
				{
					this._cUAS.Menu.MenuItems[1].Click -= 
						new EventHandler(this._onLogin);
					this._cUAS.Menu.MenuItems[0].Click -= 
						new EventHandler(this._onDefaultUser);

					this._cUAS = null;
				}

				if (_dclController != null)
				{
					_dclController.Connection -= 
						new ABB.Robotics.Dcl.Controller.ConnectionHandler(this._dclController_Restart);
					_dclController.NetConnection -= 
						new ABB.Robotics.Dcl.Controller.ConnectionHandler (this._dclController_Restart);
					_dclController.Dispose();
					//
					// To indicate that the dclController is no longer in use.
					//
					_dclController = null;
				}

				// restart of systeminformation is performed asynchronously
				this.Parent.BeginInvoke(new WaitCallback(StartSysItems), new object[]{this._iTafSite});
				ABB.Robotics.WinCore.TPAppFwkRuntime.TafReflector.ShowTafCloseButton();
				ABB.Robotics.WinCore.TPAppFwkRuntime.TafReflector.DecactivateTafCloseButton();
				this._iTafSite.CloseDialog(ref this._parentContext, this, out dialogResultObject);
			}
			catch(Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException(this, "_CloseDialog", except);
			}
			finally
			{
				this.Dispose();
				Cursor.Current = Cursors.Default;
			}
		}

		// GUI-dependent part of Systeminformation start
		// called asynchronously by BeginInvoke
		private static void StartSysItems(object obj)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				ITafSite iT = obj as ITafSite;
				if (iT != null)
				{
					iT.StartSysItems();
				}
				else
				{
					NetTrace.Write("[TpsDialogUAS] StartSysItems: site == null\n");
				}
			}
			catch (Exception except)
			{
				ExceptionHelp.HandleException("ABB.Robotics.Tps.Controls.TpsDialogUAS", "StartSysItems", except);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		void ABB.Robotics.Taf.Base.ITacDialog.OpenDialog() 
		{
			try
			{
				// A disposed dialog cannot be shown again. The exception thrown here goes to
				// GenerateException in the catch.
				if (this.IsDisposed)
				{
					throw new ObjectDisposedException("ABB.Robotics.Tps.Controls.TpsDialogUAS");
				}
				this.Show();
				this.BringToFront();
			}
			catch (System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, 
					"ITacDialog.OpenDialog", except);
			}
		}

		/// <summary>
		/// Always returns a null result; closing goes through _CloseDialog and the site instead.
		/// </summary>
		void ABB.Robotics.Taf.Base.ITacDialog.CloseDialog (out object
			dialogResultObject) 
		{
			dialogResultObject = null;
		}
	}

  /// <summary>
  ///		Class for UAS Logon, containing Userloginfo
  /// </summary>
  public class LogonInfo
  {
    public string User;
    public string Password;

    public LogonInfo(string user, string password)
    {
      User = user;
      Password = password;
    }

  }
}
