/*
 * Runs the real host end to end: the boot log-on with the default users, a start-panel log-off
 * answered Yes, which makes the host open the log-on dialog, a log-on through that dialog, which
 * removes it, and a log-off answered No.
 */
using System.Linq;
using System.Windows.Forms;
using ABB.Robotics.Tps.Controls;
using Xunit;

namespace Tests
{
  public class HostTests
  {
    static void LogOn(Control screen, string user, string password)
    {
      ((ComboBox)Ui.Named(screen, "LogInOutUserCbox")).SelectedItem = user;
      Ui.LogIn(screen, password);
    }

    static string AnswerLogOff(Control screen, string answer)
    {
      Ui.Click(screen, Ui.Text("VIEWUAS_TXT_LOGOUT"));
      Form box = Ui.Box(Ui.Text("VIEWUAS_TXT_LOGOUT"));
      string text = Ui.Find<Label>(box, l => true).Text;
      Ui.Click(box, answer);
      return text;
    }

    [Fact]
    public void HostRunsBootLogOnStartPanelLogOffAndTheLogOnDialog()
    {
      Ui.UseUsers(null);
      using (Example.PendantHost host = new Example.PendantHost())
      {
        host.Show();
        Ui.Pump();
        LogOn(host, "Default User", "robotics");
        Assert.Empty(host.Controls.OfType<TpsFormUAS>());

        // The message box text ends with the name of the user logged on at that moment.
        Assert.EndsWith("Default User", AnswerLogOff(host, "Yes"));
        Assert.True(host.Controls.OfType<TpsDialogUAS>().Single().Visible);

        LogOn(host, "Operator", "op123");
        Assert.Empty(host.Controls.OfType<TpsDialogUAS>());
        Assert.EndsWith("Operator", AnswerLogOff(host, "No"));
      }
      Cursor.Current = Cursors.Default;
    }
  }
}
