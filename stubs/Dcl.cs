// Stand-in for the robot controller (a device that cannot be had here): a user database read from a
// text file, one logged-on user for the whole controller, and connection events that a test can raise.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ABB.Robotics.Dcl
{
  /// <summary>
  /// Users are parsed from name:password lines split at the first colon, skipping lines without one
  /// or starting with it; Logon accepts only an exact name-and-password pair and sets a static user
  /// shared by every instance; each constructed Controller stays in a static list, receiving
  /// ChangeConnection events, until Dispose removes it.
  /// </summary>
  public enum ConnectionStatus { Connected, Reconnected, Disconnected }

  public class Controller : IDisposable
  {
    public delegate void ConnectionHandler(object sender, ConnectionArgs data);

    public class ConnectionArgs : EventArgs
    {
      public ConnectionArgs(ConnectionStatus status) { Status = status; }
      public ConnectionStatus Status { get; private set; }
    }

    static readonly List<Controller> _live = new List<Controller>();
    static string _currentUser = "Default User";
    readonly List<KeyValuePair<string, string>> _users = new List<KeyValuePair<string, string>>();

    public event ConnectionHandler Connection;
    public event ConnectionHandler NetConnection;

    /// <summary>Reads the users from UAS_USERS, or from uas-users.txt beside this assembly.</summary>
    public Controller()
    {
      string path = Environment.GetEnvironmentVariable("UAS_USERS");
      if (string.IsNullOrEmpty(path))
        path = Path.Combine(StandInFolder.Path, "uas-users.txt");
      foreach (string line in File.ReadAllLines(path))
      {
        int colon = line.IndexOf(':');
        if (colon > 0)
          _users.Add(new KeyValuePair<string, string>(line.Substring(0, colon), line.Substring(colon + 1)));
      }
      lock (_live) _live.Add(this);
    }

    public ArrayList GetUserList()
    {
      ArrayList names = new ArrayList();
      foreach (KeyValuePair<string, string> user in _users) names.Add(user.Key);
      return names;
    }

    public void GetCurrentUser(out string user) { user = _currentUser; }

    public void Logon(string user, string password)
    {
      if (!_users.Contains(new KeyValuePair<string, string>(user, password)))
        throw new GeneralException("Logon refused for user '" + user + "'", null);
      _currentUser = user;
    }

    /// <summary>Plays the controller going through a connection state: every live controller raises both events.</summary>
    public static void ChangeConnection(ConnectionStatus status)
    {
      Controller[] live;
      lock (_live) live = _live.ToArray();
      ConnectionArgs args = new ConnectionArgs(status);
      foreach (Controller c in live)
      {
        if (c.Connection != null) c.Connection(c, args);
        if (c.NetConnection != null) c.NetConnection(c, args);
      }
    }

    public void Dispose() { lock (_live) _live.Remove(this); }
  }

  public class GeneralException : Exception
  {
    public GeneralException(string message, Exception inner) : base(message, inner) { }
  }

  public static class ExceptionHelp
  {
    public static void GenerateException(object source, string method, Exception e)
    {
      throw new GeneralException(source.GetType().FullName + "." + method + ": " + e.Message, e);
    }

    public static void ReThrowException(object source, string method, GeneralException e) { throw e; }

    public static void HandleException(object source, string method, Exception e)
    {
      HandleException(source.GetType().FullName, method, e);
    }

    public static void HandleException(string className, string method, Exception e)
    {
      NetTrace.Write("[" + className + "] " + method + ": " + e.Message + "\n");
    }
  }

  public static class TPU
  {
    static int _resetCount;

    public static int ResetCount { get { return _resetCount; } }

    /// <summary>Refreshes the pendant's set of dialogs; here it counts the call.</summary>
    public static void Reset()
    {
      _resetCount++;
      NetTrace.Write("[TPU] Reset\n");
    }
  }

  public static class NetTrace
  {
    public static void Write(string text) { Console.Write(text); }
  }
}
