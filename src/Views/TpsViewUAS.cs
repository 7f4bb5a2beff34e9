/*
 * Adds a start-panel item that asks whether to log out. Install opens its own controller just long
 * enough to read the current user name, then shows a Yes/No box naming that user. The answer
 * arrives later in _onMsgBoxClose. Only Yes sends a "UAS"/"Logon" reflector message, whose data is
 * a LogonInfo with empty user and password.
 */
using System;
using System.Windows.Forms;
using ABB.Robotics.Taf.Base;
using ABB.Robotics.Dcl;
using ABB.Robotics.Tps.Resources;
using ABB.Robotics.Tps.Windows.Forms;
using ABB.Robotics.Tps.Controls;
using ABB.Robotics.WinCore.TPAppFwkRuntime;

namespace ABB.Robotics.Tps.Views
{
	/// <summary>
	/// TpsViewUAS Class
	/// </summary>
	[TacStartPanelInfo ("VIEWUAS_TXT_LOGOUT", "TpsViewUAS.dll",
	"ABB.Robotics.Tps.Views.TpsViewUAS", ImagePath="login_32.png", 
		ItemTag=TacStartPanelItemTag.Miscellaneous, EnabledInSysFail=true)]
	[Tac(TacContainerType.SpecialArea)]
	public class TpsViewUAS : ITacSetup
	{
    public TpsViewUAS()
    {
    }

    //Called then TAFST-part are removed
    public void Uninstall() 
		{}

		//Called then TAFST-part are installed
    public bool Install(object tafSite, object initData)
		{
			try
			{
				// The using block disposes the controller when Install returns, before the user
				// answers the message box.
				using (ABB.Robotics.Dcl.Controller
							 dclController = new ABB.Robotics.Dcl.Controller())
				{
					string conMsgString;
					string userName;

					ABB.Robotics.Tps.Resources.TpsResourceManager tpsRM = new
						ABB.Robotics.Tps.Resources.TpsResourceManager();

					dclController.GetCurrentUser(out userName);
					conMsgString = tpsRM.GetString("VIEWUAS_TXT_LOGOUTMSG") + 
						"\n\n" + tpsRM.GetString("VIEWUAS_TXT_CURRUSER") + 
						userName;

					ABB.Robotics.Tps.Windows.Forms.GTPUMessageBox.Show(null,
						new ABB.Robotics.Tps.Windows.Forms.MessageBoxEventHandler(this._onMsgBoxClose),
						conMsgString, 
						tpsRM.GetString("VIEWUAS_TXT_LOGOUT"), 
						MessageBoxIcon.Question, 
						MessageBoxButtons.YesNo);
				}
			}
			catch (System.Exception e)
			{
				ABB.Robotics.Dcl.ExceptionHelp.GenerateException (this, "Install", e);
			}
			// The return value does not depend on the answer, which is handled in _onMsgBoxClose.
			return true;
		}
    	
		//Is called after MessageBox has been closed
		private void _onMsgBoxClose (object sender, 
			ABB.Robotics.Tps.Windows.Forms.MessageBoxEventArgs e)
		{
			try
			{
        // No leaves everything unchanged. Only Yes sets the wait cursor and sends the message.
        if (e.DialogResult == DialogResult.Yes)
        {
          Cursor.Current = Cursors.WaitCursor;
          TafReflectionMessage reflmess;

          LogonInfo logon = new LogonInfo(string.Empty, string.Empty);
          reflmess = new TafReflectionMessage("UAS", "Logon");
          reflmess.Data = logon;
          TafReflector.SendTafReflectorMessage(reflmess);
        }
			}
			catch(System.Exception except)
			{
				ABB.Robotics.Dcl.ExceptionHelp.HandleException(this, "_onMsgBoxClose", 
					                                             except);
			}
		}
	}
}
