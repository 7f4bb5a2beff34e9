/*
 * Installs the log-off view straight onto a recording site, twice, and checks the confirmation box
 * it shows: its text names the current user, each answer closes it, No sends nothing and Yes sends
 * one UAS Logon message with an empty LogonInfo.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ABB.Robotics.Tps.Controls;
using ABB.Robotics.Tps.Views;
using ABB.Robotics.WinCore.TPAppFwkRuntime;
using Xunit;

namespace Tests
{
  public class LogOffTests
  {
    [Fact]
    public void StartPanelItemAsksToLogOffTheCurrentUserAndOnlyYesSendsAnEmptyLogon()
    {
      Ui.UseUsers(null);
      List<TafReflectionMessage> sent = new List<TafReflectionMessage>();
      System.Action<TafReflectionMessage> record = sent.Add;
      TafReflector.MessageSent += record;
      try
      {
        string caption = Ui.Text("VIEWUAS_TXT_LOGOUT");
        // No comes first, so the empty list after it proves No sends nothing, and the single
        // message at the end can only come from Yes.
        foreach (string answer in new[] { "No", "Yes" })
        {
          Assert.True(new TpsViewUAS().Install(new RecordingSite(), null));
          Ui.Pump();
          Form box = Ui.Box(caption);
          Assert.NotNull(box);
          string text = Ui.Find<Label>(box, l => true).Text;
          Assert.Contains(Ui.Text("VIEWUAS_TXT_LOGOUTMSG"), text);
          Assert.Contains(Ui.Text("VIEWUAS_TXT_CURRUSER") + Ui.CurrentUser(), text);
          Ui.Click(box, answer);
          Assert.Null(Ui.Box(caption));
          if (answer == "No") Assert.Empty(sent);
        }
        TafReflectionMessage logon = Assert.Single(sent);
        Assert.Equal("UAS", logon.Receiver);
        Assert.Equal("Logon", logon.Message);
        LogonInfo info = Assert.IsType<LogonInfo>(logon.Data);
        Assert.Equal(string.Empty, info.User);
        Assert.Equal(string.Empty, info.Password);
      }
      finally
      {
        // The reflector event is static; removing the handler keeps later tests from adding to
        // this list.
        TafReflector.MessageSent -= record;
        Cursor.Current = Cursors.Default;
      }
    }
  }
}
