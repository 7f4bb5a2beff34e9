/*
 * Tests the log-on view in both of its forms against user files of their own and a RecordingSite:
 * the boot form, with up to seven users in a combo box and more in a text box with a selection
 * list, the password entry through the keyboard pad, the close button, and the dialog, which
 * closes through the site. Each test builds its screen through Boot or OpenDialog, and Dispose
 * takes it down; xUnit creates a new instance for each test, so each gets a fresh site.
 */
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Dcl;
using ABB.Robotics.Taf.Base;
using ABB.Robotics.Tps.Controls;
using ABB.Robotics.WinCore.TPAppFwk.Base;
using ABB.Robotics.WinCore.TPAppFwkRuntime;
using Xunit;
using AlphaPad = ABB.Robotics.Tps.Windows.Forms.AlphaPad;
using ListView = ABB.Robotics.Tps.Windows.Forms.ListView;

namespace Tests
{
  public class LogOnTests : System.IDisposable
  {
    /// <summary>
    /// Name:password lines for Ui.UseUsers; seven still fit the combo box, while eight switch the
    /// form to the text box and selection list.
    /// </summary>
    static readonly string[] SevenUsers =
      { "Default User:robotics", "Ann:a1", "Bob:b2", "Cid:c3", "Dan:d4", "Eva:e5", "Fay:f6" };

    readonly RecordingSite _site = new RecordingSite();
    Form _screen;

    public void Dispose()
    {
      _screen.Dispose();
      Cursor.Current = Cursors.Default;
    }

    TpsFormUAS Boot(params string[] users)
    {
      Ui.UseUsers(users);
      TpsFormUAS form = new TpsFormUAS(_site);
      _screen = Ui.Screen(form);
      return form;
    }

    [Fact]
    public void BootLogOnListsUpToSevenUsersAndLogsOnWithTheRightPassword()
    {
      TpsFormUAS form = Boot(SevenUsers);
      ComboBox users = (ComboBox)Ui.Named(form, "LogInOutUserCbox");
      Assert.True(users.Visible);
      Assert.Equal(SevenUsers.Select(u => u.Split(':')[0]), users.Items.Cast<string>());
      Assert.Equal(0, users.SelectedIndex);
      // Login, item 1, is enabled only while the password box holds text, and choosing another
      // user clears the password.
      Assert.False(Ui.Item(_screen, 1).Enabled);
      Ui.PasswordBox(form).Text = "b2";
      Assert.True(Ui.Item(_screen, 1).Enabled);
      users.SelectedIndex = 2;
      Assert.Equal(string.Empty, Ui.PasswordBox(form).Text);
      Assert.False(Ui.Item(_screen, 1).Enabled);

      // A right password logs Bob on, disposes the form, leaves the screen empty and calls
      // StartSysItems once.
      Ui.LogIn(_screen, "b2");
      Assert.Equal("Bob", Ui.CurrentUser());
      Assert.True(form.IsDisposed);
      Assert.Empty(_screen.Controls);
      Assert.Equal(1, _site.StartSysItemsCalls);
    }

    [Fact]
    public void BootLogOnWithAWrongPasswordWarnsAndKeepsTheForm()
    {
      TpsFormUAS form = Boot(SevenUsers);
      string before = Ui.CurrentUser();
      Ui.LogIn(_screen, "wrong");
      Form warning = Ui.Box(Ui.Text("VIEWUAS_TXT_LOGINFAIL"));
      Assert.NotNull(warning);
      Ui.Click(warning, "OK");
      Assert.False(form.IsDisposed);
      Assert.Equal(before, Ui.CurrentUser());
      Assert.Equal(0, _site.StartSysItemsCalls);
    }

    [Fact]
    public void DefaultUserItemLogsOnTheDefaultUser()
    {
      Boot(SevenUsers);
      // Ann is logged on first so that the current user is not already Default User, which would
      // let the check pass without item 0 doing anything.
      using (Controller controller = new Controller()) controller.Logon("Ann", "a1");
      Ui.Item(_screen, 0).PerformClick();
      Ui.Pump();
      Assert.Equal("Default User", Ui.CurrentUser());
    }

    [Fact]
    public void CloseButtonTakesTheBootFormAwayWithoutLogOn()
    {
      TpsFormUAS form = Boot(SevenUsers);
      string before = Ui.CurrentUser();
      ((Button)Ui.Named(form, "CloseButton")).PerformClick();
      Ui.Pump();
      Assert.True(form.IsDisposed);
      Assert.Equal(1, _site.StartSysItemsCalls);
      Assert.Equal(before, Ui.CurrentUser());
    }

    [Fact]
    public void AlphaPadOkPutsTheTrimmedTextInThePasswordBoxAndCancelChangesNothing()
    {
      Boot(SevenUsers);
      AlphaPad pad = OpenPad();
      Assert.Equal(string.Empty, pad.SelectedText);
      // The spaces are trimmed on OK and the password then enables Login; reopening shows the
      // current password, Cancel keeps it, and a change of user clears it for the next pad.
      pad.SelectedText = " secret ";
      Ui.Click(pad, "OK");
      Assert.Equal("secret", Ui.PasswordBox(_screen).Text);
      Assert.True(Ui.Item(_screen, 1).Enabled);

      pad = OpenPad();
      Assert.Equal("secret", pad.SelectedText);
      pad.SelectedText = "other";
      Ui.Click(pad, "Cancel");
      Assert.Equal("secret", Ui.PasswordBox(_screen).Text);

      ((ComboBox)Ui.Named(_screen, "LogInOutUserCbox")).SelectedIndex = 1;
      Assert.Equal(string.Empty, OpenPad().SelectedText);
    }

    AlphaPad OpenPad()
    {
      ((Button)Ui.Named(_screen, "LogInOutAbcBtn")).PerformClick();
      Ui.Pump();
      return Ui.Find<AlphaPad>(_screen, p => p.Visible);
    }

    [Fact]
    public void MoreThanSevenUsersAreChosenFromTheSelectionList()
    {
      TpsFormUAS form = Boot(SevenUsers.Concat(new[] { "Gus:g7" }).ToArray());
      Assert.False(Ui.Named(form, "LogInOutUserCbox").Visible);
      // The user text box is told apart from the password box by its PasswordChar.
      TextBox user = Ui.Find<TextBox>(form, t => t.PasswordChar != '*');
      Assert.True(user.Visible);
      Assert.Equal("Default User", user.Text);

      // Bo names no user, and the list opens with Default User selected; Bob opens it with Bob
      // selected.
      user.Text = "Bo";
      Ui.Click(form, "...");
      Control list = Ui.Named(_screen, "UsersSelectionDialog");
      Assert.Equal("Default User", Ui.Find<ListView>(list, v => true).SelectedItem.Text);
      Ui.Click(list, "Cancel");

      user.Text = "Bob";
      Ui.Click(form, "...");
      list = Ui.Named(_screen, "UsersSelectionDialog");
      ListView view = Ui.Find<ListView>(list, v => true);
      Assert.Equal("Bob", view.SelectedItem.Text);
      Ui.PasswordBox(form).Text = "b2";
      // Index 7 is Gus, the eighth line; OK puts the name in the text box and clears the password
      // typed for Bob.
      view.SelectedIndex = 7;
      Ui.Click(list, "OK");
      Assert.Equal("Gus", user.Text);
      Assert.Equal(string.Empty, Ui.PasswordBox(form).Text);

      Ui.LogIn(_screen, "g7");
      Assert.Equal("Gus", Ui.CurrentUser());
    }

    TpsDialogUAS OpenDialog(TacContainerContext context)
    {
      Ui.UseUsers(SevenUsers);
      TpsDialogUAS dialog = new TpsDialogUAS(_site);
      dialog.Init(context);
      // Hidden and placed behind a label, so the checks after opening show that OpenDialog makes
      // the dialog visible and brings it to the front.
      dialog.Visible = false;
      _screen = Ui.Screen(new Label(), dialog);
      ((ITacDialog)dialog).OpenDialog();
      Ui.Pump();
      return dialog;
    }

    [Fact]
    public void DialogLogOnClosesThroughTheSiteAndCannotBeOpenedAgain()
    {
      TacContainerContext context = new TacContainerContext();
      TpsDialogUAS dialog = OpenDialog(context);
      Assert.True(dialog.Visible);
      Assert.Equal(0, _screen.Controls.GetChildIndex(dialog));
      // The reflector flags are static; setting them to the opposite of the expected values makes
      // the checks below prove that the log-on set them.
      TafReflector.CloseButtonShown = false;
      TafReflector.CloseButtonActive = true;

      Ui.LogIn(_screen, "robotics");
      Assert.Same(context, Assert.Single(_site.ClosedContexts));
      Assert.Same(dialog, Assert.Single(_site.ClosedDialogs));
      Assert.True(TafReflector.CloseButtonShown);
      Assert.False(TafReflector.CloseButtonActive);
      Assert.Equal(1, _site.StartSysItemsCalls);
      Assert.True(dialog.IsDisposed);
      Assert.Throws<GeneralException>(() => ((ITacDialog)dialog).OpenDialog());
    }

    [Fact]
    public void ConnectedAndReconnectedResetTheTpuWhileTheDialogIsOpen()
    {
      OpenDialog(new TacContainerContext());
      // The dialog listens to both events that the controller raises: each resets the TPU once.
      foreach (ConnectionStatus status in new[] { ConnectionStatus.Connected, ConnectionStatus.Reconnected })
      {
        int before = TPU.ResetCount;
        Controller.ChangeConnection(status);
        Assert.Equal(before + 2, TPU.ResetCount);
      }
      int count = TPU.ResetCount;
      // Disconnected raises neither event, so the count stays the same.
      Controller.ChangeConnection(ConnectionStatus.Disconnected);
      Assert.Equal(count, TPU.ResetCount);

      // Once the log-on has closed the dialog, a Connected change resets nothing, so the dialog no
      // longer listens.
      Ui.LogIn(_screen, "robotics");
      Controller.ChangeConnection(ConnectionStatus.Connected);
      Assert.Equal(count, TPU.ResetCount);
    }
  }
}
