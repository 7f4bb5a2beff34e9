// Stand-in for the pendant's control library, built on System.Windows.Forms: the dialog frame with its
// command bar, the on-screen keyboard, the non-blocking message box and the list view.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ABB.Robotics.Tps.Windows.Forms
{
  public class TpsControl : UserControl { }

  public static class TpsFont
  {
    public static readonly Font Font12b = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
  }

  public class Button : System.Windows.Forms.Button { }

  public class ComboBox : System.Windows.Forms.ComboBox
  {
    public ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList; }
  }

  public class MenuItem
  {
    string _text = string.Empty;
    bool _enabled = true;
    bool _dockToRight;

    public event EventHandler Click;
    internal event EventHandler Changed;

    public string Text { get { return _text; } set { _text = value; OnChanged(); } }
    public bool Enabled { get { return _enabled; } set { _enabled = value; OnChanged(); } }
    public bool DockToRight { get { return _dockToRight; } set { _dockToRight = value; OnChanged(); } }

    /// <summary>Clicks the item as its command-bar button does: only while it is enabled.</summary>
    public void PerformClick()
    {
      if (_enabled && Click != null) Click(this, EventArgs.Empty);
    }

    void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
  }

  public class MainMenu
  {
    readonly ObservableCollection<MenuItem> _items = new ObservableCollection<MenuItem>();

    public ObservableCollection<MenuItem> MenuItems { get { return _items; } }
  }

  /// <summary>The pendant's dialog frame: a title row, MainPanel and a command bar.</summary>
  public class GTPUMasterDialog : UserControl
  {
    protected readonly Panel TitleRow = new Panel();
    readonly PictureBox _icon = new PictureBox();
    readonly Label _title = new Label();
    readonly Panel _commandBar = new Panel();
    MainMenu _menu;
    bool _actionItemEnabled;
    bool _cancelItemEnabled;

    public event CancelEventHandler Closing;
    public event EventHandler Closed;

    public GTPUMasterDialog()
    {
      Size = new Size(640, 390);
      BackColor = Color.White;
      TitleRow.SetBounds(0, 0, 640, 64);
      TitleRow.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      TitleRow.BackColor = Color.LightSteelBlue;
      _icon.SetBounds(4, 4, 16, 16);
      _title.SetBounds(24, 2, 560, 20);
      _title.Font = TpsFont.Font12b;
      System.Windows.Forms.Button close = CommandButton("X", DialogResult.Cancel);
      close.Name = "CloseButton";
      close.SetBounds(596, 2, 40, 36);
      close.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      TitleRow.Controls.AddRange(new Control[] { _icon, _title, close });
      MainPanel = new Panel();
      MainPanel.SetBounds(0, 64, 640, 276);
      MainPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _commandBar.SetBounds(0, 340, 640, 50);
      _commandBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _commandBar.BackColor = Color.Gainsboro;
      Controls.AddRange(new Control[] { TitleRow, MainPanel, _commandBar });
    }

    public Panel MainPanel { get; private set; }
    public DialogResult DialogResult { get; set; }
    public Image Icon { get { return _icon.Image; } set { _icon.Image = value; } }

    public MainMenu Menu
    {
      get { return _menu; }
      set
      {
        _menu = value;
        _menu.MenuItems.CollectionChanged += delegate { UpdateCommandBar(); };
        UpdateCommandBar();
      }
    }

    public bool ActionItemEnabled
    {
      get { return _actionItemEnabled; }
      set { _actionItemEnabled = value; UpdateCommandBar(); }
    }

    public bool CancelItemEnabled
    {
      get { return _cancelItemEnabled; }
      set { _cancelItemEnabled = value; UpdateCommandBar(); }
    }

    /// <summary>Shows the dialog in front of the parent's form, covering it.</summary>
    public void ShowMe(Control parent)
    {
      Control screen = parent.FindForm() ?? parent.TopLevelControl ?? parent;
      screen.Controls.Add(this);
      Bounds = screen.ClientRectangle;
      Show();
      BringToFront();
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      _title.Text = Text;
    }

    void CloseWith(DialogResult result)
    {
      CancelEventArgs closing = new CancelEventArgs();
      if (Closing != null) Closing(this, closing);
      if (closing.Cancel) return;
      DialogResult = result;
      Hide();
      if (Closed != null) Closed(this, EventArgs.Empty);
    }

    System.Windows.Forms.Button CommandButton(string text, DialogResult result)
    {
      System.Windows.Forms.Button button = new System.Windows.Forms.Button();
      button.Text = text;
      button.Click += delegate { CloseWith(result); };
      return button;
    }

    // One button for each menu item (left, or right where DockToRight), then OK and Cancel on the right.
    void UpdateCommandBar()
    {
      _commandBar.Controls.Clear();
      if (_menu != null)
      {
        foreach (MenuItem item in _menu.MenuItems)
        {
          MenuItem menuItem = item;
          menuItem.Changed -= OnMenuItemChanged;
          menuItem.Changed += OnMenuItemChanged;
          System.Windows.Forms.Button button = new System.Windows.Forms.Button();
          button.Text = menuItem.Text;
          button.Enabled = menuItem.Enabled;
          button.Click += delegate { menuItem.PerformClick(); };
          AddToCommandBar(button, menuItem.DockToRight);
        }
      }
      if (_actionItemEnabled) AddToCommandBar(CommandButton("OK", DialogResult.OK), true);
      if (_cancelItemEnabled) AddToCommandBar(CommandButton("Cancel", DialogResult.Cancel), true);
    }

    void OnMenuItemChanged(object sender, EventArgs e) { UpdateCommandBar(); }

    void AddToCommandBar(System.Windows.Forms.Button button, bool right)
    {
      button.Width = 120;
      button.Dock = right ? DockStyle.Right : DockStyle.Left;
      _commandBar.Controls.Add(button);
      // Docked controls are laid out from the end of the collection: keep the first one outermost.
      button.SendToBack();
    }
  }

  public class GTPUMasterDialog_Input1 : GTPUMasterDialog
  {
    public GTPUMasterDialog_Input1()
    {
      LabelAction = InputLabel(24, 24);
      LabelDescription = InputLabel(24, 42);
      LabelItem = InputLabel(330, 24);
      LabelItemType = InputLabel(330, 42);
    }

    public Label LabelAction { get; private set; }
    public Label LabelDescription { get; private set; }
    public Label LabelItem { get; private set; }
    public Label LabelItemType { get; private set; }

    Label InputLabel(int x, int y)
    {
      Label label = new Label();
      label.SetBounds(x, y, 300, 18);
      TitleRow.Controls.Add(label);
      return label;
    }
  }

  /// <summary>The on-screen keyboard: here a text box that the user types into, with OK and Cancel.</summary>
  public class AlphaPad : GTPUMasterDialog
  {
    readonly TextBox _textBox = new TextBox();

    public AlphaPad(bool colsVisible)
    {
      _textBox.SetBounds(40, 40, 560, 32);
      _textBox.Font = TpsFont.Font12b;
      MainPanel.Controls.Add(_textBox);
      ActionItemEnabled = true;
      CancelItemEnabled = true;
    }

    public string SelectedText { get { return _textBox.Text; } set { _textBox.Text = value; } }
  }

  public delegate void MessageBoxEventHandler(object sender, MessageBoxEventArgs e);

  public class MessageBoxEventArgs : EventArgs
  {
    public MessageBoxEventArgs(DialogResult dialogResult) { DialogResult = dialogResult; }
    public DialogResult DialogResult { get; private set; }
  }

  public static class GTPUMessageBox
  {
    /// <summary>Shows the box and returns at once; a click on a button closes it and calls the callback.</summary>
    public static void Show(Control owner, MessageBoxEventHandler callback, string text, string caption,
      MessageBoxIcon icon, MessageBoxButtons buttons)
    {
      Form box = new Form();
      box.Text = caption;
      box.ClientSize = new Size(420, 180);
      box.FormBorderStyle = FormBorderStyle.FixedDialog;
      box.StartPosition = FormStartPosition.CenterScreen;
      box.ShowInTaskbar = false;
      Label message = new Label();
      message.Text = text;
      message.SetBounds(12, 12, 396, 110);
      box.Controls.Add(message);
      // Only YesNo gets its own buttons in this stub; every other MessageBoxButtons value,
      // OKCancel included, shows a single OK, and the icon argument is never shown, unlike the
      // pendant's message box, which offers those buttons and shows the icon.
      DialogResult[] results = buttons == MessageBoxButtons.YesNo
        ? new DialogResult[] { DialogResult.Yes, DialogResult.No }
        : new DialogResult[] { DialogResult.OK };
      for (int i = 0; i < results.Length; i++)
      {
        DialogResult result = results[i];
        System.Windows.Forms.Button button = new System.Windows.Forms.Button();
        button.Text = result.ToString();
        button.SetBounds(box.ClientSize.Width - 110 * (results.Length - i), 134, 100, 34);
        button.Click += delegate
        {
          box.Close();
          if (callback != null) callback(box, new MessageBoxEventArgs(result));
        };
        box.Controls.Add(button);
      }
      box.Owner = owner == null ? null : owner.FindForm();
      box.Show();
    }
  }

  public enum SortOrder { None }

  public class ColumnHeader : System.Windows.Forms.ColumnHeader { }

  public class ListViewItem : System.Windows.Forms.ListViewItem
  {
    public ListViewItem(string text) : base(text) { }
  }

  public class ListView : System.Windows.Forms.ListView
  {
    public int BorderSize { get; set; }
    public int ItemHeigth { get; set; }
    public bool SelectionEnabledOverScrollbuttons { get; set; }
    public bool ShowNumberOfItems { get; set; }
    public bool ShowSelection { get; set; }
    public bool Zoomable { get; set; }
    public ImageList SubItemsImageList { get; set; }

    public new SortOrder Sorting
    {
      get { return (SortOrder)base.Sorting; }
      set { base.Sorting = (System.Windows.Forms.SortOrder)value; }
    }

    /// <summary>Selects the item at that index; -1 or an index past the end selects nothing.</summary>
    public int SelectedIndex
    {
      get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
      set
      {
        SelectedItems.Clear();
        if (value >= 0 && value < Items.Count) Items[value].Selected = true;
      }
    }

    public System.Windows.Forms.ListViewItem SelectedItem
    {
      get { return SelectedItems.Count > 0 ? SelectedItems[0] : null; }
    }

    // Raised when an item becomes selected, not when the selection is emptied.
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      if (SelectedIndices.Count > 0) base.OnSelectedIndexChanged(e);
    }
  }
}
