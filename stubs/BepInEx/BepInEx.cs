// Stand-in for BepInEx (the plugin loader): the plugin base class, its attributes, its log
// and its config files. Written for this project from what its callers need; not BepInEx's code.
using System;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags]
        public enum DependencyFlags
        {
            HardDependency = 1,
            SoftDependency = 2
        }

        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }
    }

    public static class Paths
    {
        // Where config files live; the loader sets it, a host may point it elsewhere.
        public static string ConfigPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "BepInEx", "config");
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public BepInPlugin Info { get; }
        public ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            Info = GetType().GetCustomAttribute<BepInPlugin>();
            string guid = Info != null ? Info.GUID : GetType().Name;
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, guid + ".cfg"), true, Info);
            Logger = new ManualLogSource(Info != null ? Info.Name : guid);
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public string SourceName { get; }

        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public void LogInfo(object data) => Debug.Log("[Info   :" + SourceName + "] " + data);
        public void LogMessage(object data) => Debug.Log("[Message:" + SourceName + "] " + data);
        public void LogDebug(object data) => Debug.Log("[Debug  :" + SourceName + "] " + data);
        public void LogWarning(object data) => Debug.LogWarning("[Warning:" + SourceName + "] " + data);
        public void LogError(object data) => Debug.LogError("[Error  :" + SourceName + "] " + data);
    }
}
