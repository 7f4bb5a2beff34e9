// The example host: plays the pendant framework for the log-on view. One 640x480 window is the
// pendant's screen; it shows the boot log-on, the start panel, and the log-on dialog on "UAS"/"Logon".
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ABB.Robotics.Taf.Base;
using ABB.Robotics.Tps.Controls;
using ABB.Robotics.Tps.Resources;
using ABB.Robotics.WinCore.TPAppFwk.Base;
using ABB.Robotics.WinCore.TPAppFwkRuntime;

namespace Example
{
  /// <summary>
  /// Acts as the site for the log-on views: TpsFormUAS and TpsDialogUAS get this form as their site
  /// and call StartSysItems and CloseDialog back on it.
  /// </summary>
  public class PendantHost : Form, ITafTPDialogSite
  {
    readonly FlowLayoutPanel _startPanel = new FlowLayoutPanel();

    public PendantHost()
    {
      Text = "Pendant";
      ClientSize = new System.Drawing.Size(640, 480);
      _startPanel.Dock = DockStyle.Fill;
      Controls.Add(new TpsFormUAS(this));
      // The reflector event is static, so the host unsubscribes when disposed; otherwise a
      // disposed host would stay referenced and keep opening dialogs on later messages.
      TafReflector.MessageSent += OnReflectorMessage;
      Disposed += delegate { TafReflector.MessageSent -= OnReflectorMessage; };
    }

    /// <summary>Shows the start panel: one button for each start-panel type of TpsViewUAS.dll.</summary>
    public void StartSysItems()
    {
      string folder = Path.GetDirectoryName(typeof(PendantHost).Assembly.Location);
      TpsResourceManager resources = new TpsResourceManager();
      // Clearing first keeps a repeated call from adding a second button for each start-panel
      // type.
      _startPanel.Controls.Clear();
      foreach (Type type in Assembly.LoadFrom(Path.Combine(folder, "TpsViewUAS.dll")).GetTypes())
      {
        foreach (TacStartPanelInfoAttribute info in type.GetCustomAttributes(typeof(TacStartPanelInfoAttribute), false))
        {
          Button item = new Button();
          item.Size = new System.Drawing.Size(120, 90);
          item.Text = resources.GetString(info.TextKey);
          item.Image = resources.GetImage(info.ImagePath);
          item.TextImageRelation = TextImageRelation.ImageAboveText;
          // A click loads the assembly named in the attribute, creates a new instance of the type
          // and installs it with this host as site and no init data; info belongs to this
          // iteration, so each button keeps its own attribute.
          item.Click += delegate
          {
            Type view = Assembly.LoadFrom(Path.Combine(folder, info.AssemblyName)).GetType(info.TypeName);
            ((ITacSetup)Activator.CreateInstance(view)).Install(this, null);
          };
          _startPanel.Controls.Add(item);
        }
      }
      Controls.Add(_startPanel);
      _startPanel.BringToFront();
    }

    void OnReflectorMessage(TafReflectionMessage message)
    {
      // Only a log-on request that carries a LogonInfo opens the dialog; any other receiver,
      // message or payload is ignored.
      if (message.Receiver == "UAS" && message.Message == "Logon" && message.Data is LogonInfo)
      {
        TpsDialogUAS dialog = new TpsDialogUAS(this);
        // Each request gets a new dialog and context, and the dialog is already a child of this
        // form when OpenDialog runs.
        dialog.Init(new TacContainerContext());
        Controls.Add(dialog);
        ((ITacDialog)dialog).OpenDialog();
      }
    }

    public void CloseDialog(ref TacContainerContext context, object dialog, out object dialogResultObject)
    {
      // The context is not used: closing only takes the dialog off the form and gives no result.
      Controls.Remove((Control)dialog);
      dialogResultObject = null;
    }

    [STAThread]
    static void Main()
    {
      Application.Run(new PendantHost());
    }
  }
}
