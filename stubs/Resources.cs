// Stand-in for the pendant's resource library: texts from src/Resources/strings.txt (key=value lines)
// and image files from that folder, both copied to the output as Resources/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ABB.Robotics.Tps.Resources
{
  public class TpsResourceManager
  {
    readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

    public TpsResourceManager()
    {
      foreach (string line in File.ReadAllLines(Path.Combine(StandInFolder.Resources, "strings.txt")))
      {
        int equals = line.IndexOf('=');
        if (equals > 0)
          _strings[line.Substring(0, equals)] = line.Substring(equals + 1);
      }
    }

    public string GetString(string key) { return _strings[key]; }

    public Image GetImage(string name) { return Image.FromFile(Path.Combine(StandInFolder.Resources, name)); }
  }
}

namespace ABB.Robotics
{
  /// <summary>The folder of the stand-in assembly, taken from its code base so that shadow copies do not move it.</summary>
  internal static class StandInFolder
  {
    internal static readonly string Path =
      System.IO.Path.GetDirectoryName(new Uri(typeof(StandInFolder).Assembly.CodeBase).LocalPath);
    internal static readonly string Resources = System.IO.Path.Combine(Path, "Resources");
  }
}
