/*
 * Shows the controller's users in a list view and records which one the operator picks. The
 * constructor builds the controls, keeps the action item disabled and then fills the list,
 * preselecting the requested name. When the list view raises SelectedIndexChanged, the handler
 * copies the selected item's text into a field, and NewUserName returns that field. In each
 * method, a GeneralException goes to ExceptionHelp.ReThrowException and any other exception goes
 * to ExceptionHelp.GenerateException, along with the method name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Text;
using ABB.Robotics.Dcl;
using ABB.Robotics.Tps.Windows.Forms;
using ABB.Robotics.Tps;
using ABB.Robotics.Tps.Resources;
using MainMenu = ABB.Robotics.Tps.Windows.Forms.MainMenu;

namespace ABB.Robotics.Tps.Controls
{
	/// <summary>
	/// Summary description for UsersSelectionDialog.
	/// </summary>
	internal class UsersSelectionDialog : GTPUMasterDialog
	{
		
		/// <summary>
		/// Set only by listView1_SelectedIndexChanged, so it stays null until the list view raises
		/// that event.
		/// </summary>
		string _userNameSelected;
		ABB.Robotics.Tps.Resources.TpsResourceManager _tpsRm;
		private ABB.Robotics.Tps.Windows.Forms.ListView listView1;
		private ABB.Robotics.Tps.Windows.Forms.ColumnHeader columnHeader1;
		private ABB.Robotics.Tps.Windows.Forms.ColumnHeader columnHeader2;

		#region Constructor and Destructor
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="Cc">Controller</param>
		/// <param name="UserNameToSelected">Selected User Name on open</param>
		public  UsersSelectionDialog(Controller Cc, string UserNameToSelected )
		{
			try
			{
				InitializeComponent();

				// Get resources to use for localization
				_tpsRm = new ABB.Robotics.Tps.Resources.TpsResourceManager();

				// Set texts
				this.Text = _tpsRm.GetString("VIEWUAS_TXT_USERSLIST_TITLE");
							
				// Only accessibel if there are users
				this.ActionItemEnabled = false;
				// Cancel stays enabled so the dialog can still be closed when the controller
				// returns no users.
				this.CancelItemEnabled = true;

				// Set menu
				this.Menu = new ABB.Robotics.Tps.Windows.Forms.MainMenu();

				// Set Icon
				this.Icon = _tpsRm.GetImage("login_16.png");

				// Must run after InitializeComponent, because it adds items to listView1.
				UpdateListViewWithUsers(Cc, UserNameToSelected);
			}
			catch (GeneralException gex)
			{
				ExceptionHelp.ReThrowException(this, "UsersSelectionDialog", gex);
			}
			catch (System.Exception ex)
			{
				ExceptionHelp.GenerateException(this, "UsersSelectionDialog", ex);
			}
		}


		/// <summary> 
		/// Update the list with users to select from 
		/// </summary>
		/// <param name="Cc">Controller</param>
		/// <param name="UserNameToSelected">Selected User Name on open</param>
		private void UpdateListViewWithUsers(Controller Cc, string UserNameToSelected)
		{
			try
			{
				ArrayList ary = Cc.GetUserList();
				if (ary.Count > 0 )
				{
					// Only accessible if there are users
					this.ActionItemEnabled = true;
		
					// nSelected counts the users before the first match. For users [a, b, c] and
					// the name "b", it ends at 1. With no match it ends at 3, and the first user
					// is selected instead.
					int nSelected = 0;
					bool bNotFound = true;
					foreach (string str in ary)
					{
						listView1.Items.Add(new ABB.Robotics.Tps.Windows.Forms.ListViewItem(str));
						if (bNotFound == true)
						{
							// This is an ordinal-insensitive, case-sensitive culture comparison. A
							// null name compares unequal to every non-null user, so the first user
							// gets selected.
							if (string.Compare(str, UserNameToSelected) == 0)
							{
								bNotFound = false;
							}
							else
							{
								nSelected++;
							}
						}
					}
					// Select one item in the list: the first user when no name matches
					listView1.SelectedIndex = bNotFound ? 0 : nSelected; 
				}
			}
			catch (GeneralException gex)
			{
				ExceptionHelp.ReThrowException(this, "UpdateListViewWithUsers", gex);
			}
			catch (System.Exception ex)
			{
				ExceptionHelp.GenerateException(this, "UpdateListViewWithUsers", ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// Skips the base call when the dialog is already disposed, so a repeated Dispose
				// does not reach the base class again.
				if ( !this.IsDisposed )
				{
					base.Dispose (disposing);
				}
			}
			catch (GeneralException gex)
			{
				ExceptionHelp.ReThrowException(this, "Dispose", gex);
			}
			catch (System.Exception ex)
			{
				ExceptionHelp.GenerateException(this, "Dispose", ex);
			}
		}

		#endregion

		/// <summary>
		/// Fits the list to MainPanel, leaving 42 pixels free at the bottom. It splits the width
		/// equally between two blank column headers.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView1 = new ABB.Robotics.Tps.Windows.Forms.ListView();
			this.columnHeader1 = new ABB.Robotics.Tps.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new ABB.Robotics.Tps.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Location = new System.Drawing.Point(0, -1);
			this.listView1.Width = MainPanel.ClientRectangle.Width;
			this.listView1.Height = MainPanel.ClientRectangle.Height - 42;
			this.listView1.BackColor = System.Drawing.Color.White;
			this.listView1.BorderSize = 1;
			this.listView1.CheckBoxes = false;
			this.listView1.Font = ABB.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this.listView1.ForeColor = System.Drawing.Color.Black;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
			this.listView1.ItemHeigth = -1;
			this.listView1.LargeImageList = null;
			this.listView1.ListViewItemSorter = null;
			this.listView1.MultiSelect = false;
			this.listView1.Scrollable = true;
			this.listView1.SelectedIndex = -1;
			this.listView1.SelectionEnabledOverScrollbuttons = false;
			this.listView1.ShowNumberOfItems = false;
			this.listView1.ShowSelection = true;
			this.listView1.SmallImageList = null;
			this.listView1.Sorting = ABB.Robotics.Tps.Windows.Forms.SortOrder.None;
			this.listView1.SubItemsImageList = null;
			this.listView1.TabIndex = 2;
			this.listView1.View = System.Windows.Forms.View.SmallIcon;
			this.listView1.Zoomable = false;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = " ";
			this.columnHeader1.Width = this.listView1.Width /2;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = " ";
			this.columnHeader2.Width =this.listView1.Width /2;
			// 
			// UsersSelectionDialog
			// 
			this.listView1.Columns.Add(columnHeader1);
			this.listView1.Columns.Add(columnHeader2);
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.MainPanel.Controls.Add(this.listView1);
			this.Name = "UsersSelectionDialog";
			this.Size = new System.Drawing.Size(640, 390);
			this.ResumeLayout(false);

		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				_userNameSelected = listView1.SelectedItem.Text;
			}
			catch (GeneralException gex)
			{
				ExceptionHelp.ReThrowException(this, "listView1_SelectedIndexChanged", gex);
			}
			catch (System.Exception ex)
			{
				ExceptionHelp.GenerateException(this, "listView1_SelectedIndexChanged", ex);
			}
		}

		/// <summary>
		/// Holds the last name chosen in the list, or null if no selection event has occurred.
		/// </summary>
		public string NewUserName
		{
			get
			{
				return _userNameSelected;
			}
		}
	}
}
