// Stand-in for the pendant's application framework (the host program that loads the plug-in): its
// attributes and contracts, the site interfaces the host hands in, and the framework's message bus.
using System;

namespace ABB.Robotics.Taf.Base
{
  public enum TacStartPanelItemTag { Miscellaneous }

  public enum TacContainerType { SpecialArea }

  [AttributeUsage(AttributeTargets.Class)]
  public class TacStartPanelInfoAttribute : Attribute
  {
    public TacStartPanelInfoAttribute(string textKey, string assemblyName, string typeName)
    {
      TextKey = textKey;
      AssemblyName = assemblyName;
      TypeName = typeName;
    }

    public string TextKey { get; private set; }
    public string AssemblyName { get; private set; }
    public string TypeName { get; private set; }
    public string ImagePath { get; set; }
    public TacStartPanelItemTag ItemTag { get; set; }
    public bool EnabledInSysFail { get; set; }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class TacAttribute : Attribute
  {
    public TacAttribute(TacContainerType type) { }
  }

  public interface ITacSetup
  {
    bool Install(object tafSite, object initData);
    void Uninstall();
  }

  public interface ITacDialog
  {
    void OpenDialog();
    void CloseDialog(out object dialogResultObject);
  }
}

namespace ABB.Robotics.WinCore.TPAppFwk.Base
{
  /// <summary>The host's handle for the container a dialog lives in.</summary>
  public class TacContainerContext { }

  public interface ITafSite
  {
    /// <summary>Starts (or restarts) the pendant's system items.</summary>
    void StartSysItems();
  }

  public interface ITafTPDialogSite : ITafSite
  {
    void CloseDialog(ref TacContainerContext context, object dialog, out object dialogResultObject);
  }
}

namespace ABB.Robotics.WinCore.TPAppFwkRuntime
{
  using ABB.Robotics.Dcl;

  public class TafReflectionMessage
  {
    public TafReflectionMessage(string receiver, string message)
    {
      Receiver = receiver;
      Message = message;
    }

    public string Receiver { get; private set; }
    public string Message { get; private set; }
    public object Data { get; set; }
  }

  public static class TafReflector
  {
    /// <summary>Every message sent is handed to the handlers of this event (the host subscribes).</summary>
    public static event Action<TafReflectionMessage> MessageSent;

    /// <summary>The framework's close button: shown, and active.</summary>
    public static bool CloseButtonShown { get; set; }
    public static bool CloseButtonActive { get; set; }

    public static void SendTafReflectorMessage(TafReflectionMessage m)
    {
      Action<TafReflectionMessage> handlers = MessageSent;
      if (handlers != null) handlers(m);
    }

    public static void ShowTafCloseButton()
    {
      CloseButtonShown = true;
      NetTrace.Write("[TafReflector] close button shown\n");
    }

    public static void DecactivateTafCloseButton()
    {
      CloseButtonActive = false;
      NetTrace.Write("[TafReflector] close button deactivated\n");
    }
  }
}
