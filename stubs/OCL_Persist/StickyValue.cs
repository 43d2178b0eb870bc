// Stand-in for the maker's OCL_Persist library (cannot be had): values remembered between runs,
// kept in the current user's registry under StickyValue.RegistryKeyPath.
using System;
using System.IO;
using Microsoft.Win32;

namespace OCL_Persist
{
    /// <summary>A named value kept in the registry between runs.</summary>
    public abstract class StickyValue
    {
        public static string RegistryKeyPath { get; set; } = @"Software\RapidRedact\Sticky Values";

        protected StickyValue(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>The stored text, or null when nothing is stored.</summary>
        protected string ReadRaw()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RegistryKeyPath))
            {
                return key?.GetValue(Name) as string;
            }
        }

        protected void WriteRaw(string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
            {
                if (value == null)
                {
                    key.DeleteValue(Name, false);
                }
                else
                {
                    key.SetValue(Name, value);
                }
            }
        }
    }

    public class StickyString : StickyValue
    {
        private readonly string _defaultValue;

        public StickyString(string name) : this(name, "")
        {
        }

        public StickyString(string name, string defaultValue) : base(name)
        {
            _defaultValue = defaultValue;
        }

        public virtual string Value
        {
            get => ReadRaw() ?? _defaultValue;
            set => WriteRaw(value);
        }
    }

    public class StickyBool : StickyValue
    {
        private readonly bool _defaultValue;

        public StickyBool(string name, bool defaultValue) : base(name)
        {
            _defaultValue = defaultValue;
        }

        public bool Value
        {
            get => bool.TryParse(ReadRaw(), out bool value) ? value : _defaultValue;
            set => WriteRaw(value.ToString());
        }
    }

    /// <summary>A remembered folder. A file path set is kept as its folder; a folder that no longer
    /// exists gives the default special folder.</summary>
    public class StickyPath : StickyString
    {
        private readonly Environment.SpecialFolder _defaultFolder;

        public StickyPath(string name, Environment.SpecialFolder defaultFolder) : base(name, null)
        {
            _defaultFolder = defaultFolder;
        }

        public override string Value
        {
            get
            {
                string path = base.Value;
                return !string.IsNullOrEmpty(path) && Directory.Exists(path) ? path : Environment.GetFolderPath(_defaultFolder);
            }
            set => base.Value = File.Exists(value) ? Path.GetDirectoryName(value) : value;
        }
    }
}
