using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ABB.Robotics.Dcl;
using ABB.Robotics.Tps.Resources;
using GTPUMasterDialog = ABB.Robotics.Tps.Windows.Forms.GTPUMasterDialog;
using MenuItem = ABB.Robotics.Tps.Windows.Forms.MenuItem;
using ABB.Robotics.WinCore.TPAppFwk.Base;

namespace Tests
{
  /// <summary>Drives the view's windows as a user would: finds controls, clicks, and lets the message loop run.</summary>
  static class Ui
  {
    public static void Pump()
    {
      for (int i = 0; i < 10; i++)
      {
        Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    public static IEnumerable<Control> All(Control root)
    {
      foreach (Control child in root.Controls)
      {
        yield return child;
        foreach (Control grandChild in All(child)) yield return grandChild;
      }
    }

    public static T Find<T>(Control root, Func<T, bool> match) where T : Control
    {
      return All(root).OfType<T>().FirstOrDefault(match);
    }

    public static Control Named(Control root, string name) { return Find<Control>(root, c => c.Name == name); }

    public static TextBox PasswordBox(Control root) { return Find<TextBox>(root, t => t.PasswordChar == '*'); }

    /// <summary>Menu item of the log-on screen: 0 is the default user, 1 is Login.</summary>
    public static MenuItem Item(Control screen, int index)
    {
      return ((GTPUMasterDialog)Named(screen, "LogInOut")).Menu.MenuItems[index];
    }

    /// <summary>Types the password and clicks Login (menu item 1) on the log-on screen.</summary>
    public static void LogIn(Control screen, string password)
    {
      PasswordBox(screen).Text = password;
      Item(screen, 1).PerformClick();
      Pump();
    }

    public static void Click(Control root, string buttonText)
    {
      Find<Button>(root, b => b.Text == buttonText && b.Visible).PerformClick();
      Pump();
    }

    /// <summary>The open message box with that caption, or null.</summary>
    public static Form Box(string caption)
    {
      return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == caption);
    }

    /// <summary>A shown 640x480 form: the pendant's screen.</summary>
    public static Form Screen(params Control[] controls)
    {
      Form screen = new Form();
      screen.ClientSize = new System.Drawing.Size(640, 480);
      screen.Controls.AddRange(controls);
      screen.Show();
      Pump();
      return screen;
    }

    /// <summary>Points the controller at a user file of the test's own ("name:password" lines); null for the default file.</summary>
    public static void UseUsers(params string[] lines)
    {
      string path = null;
      if (lines != null)
      {
        path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
      }
      Environment.SetEnvironmentVariable("UAS_USERS", path);
    }

    public static string CurrentUser()
    {
      string user;
      using (Controller controller = new Controller()) controller.GetCurrentUser(out user);
      return user;
    }

    public static string Text(string key) { return new TpsResourceManager().GetString(key); }
  }

  /// <summary>A site of the test's own: it records the framework calls of the view.</summary>
  class RecordingSite : ITafTPDialogSite
  {
    public int StartSysItemsCalls;
    public readonly List<TacContainerContext> ClosedContexts = new List<TacContainerContext>();
    public readonly List<object> ClosedDialogs = new List<object>();

    public void StartSysItems() { StartSysItemsCalls++; }

    public void CloseDialog(ref TacContainerContext context, object dialog, out object dialogResultObject)
    {
      ClosedContexts.Add(context);
      ClosedDialogs.Add(dialog);
      dialogResultObject = null;
    }
  }
}
