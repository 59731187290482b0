using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using System;

namespace NewSignEx
{
    public class Config
    {
        /// <summary>
        /// Assigned in the constructor after Init has run; when true, every registry-writing setter
        /// keeps its value in memory only.
        /// </summary>
        private bool IsCMD;
        public bool isCMD
        {
            get
            {
                return IsCMD;
            }
        }
        private bool isFirstMain;
        public Log log;
        string d_drive, d_sec_key, d_op_ca, d_op_crpt, d_att_path, d_arj_path, d_pincode,
               d_op_ca2, d_op_crpt2;
        /// <summary>
        /// Combined with "NewSignEx" this gives the one key that all reads and writes in this class
        /// use.
        /// </summary>
        private string userRoot = "HKEY_CURRENT_USER\\software";
        private string sProf1Name;
        private string sProf2Name;

        List<string> abon = new List<string>();
        /// <summary>
        /// Init only reads the registry, so it is fine to call it before IsConsole is stored; the
        /// list gets its single fixed entry after loading.
        /// </summary>
        public Config(bool IsConsole)
        {
            Init();
            abon.Add("l.45.1");
            IsCMD = IsConsole;
        }
        private string sLocalDict;
        private string sPersonDict;
        public string PersonDict
        {
            get
            {
                return sPersonDict;
            }
            set
            {
                sPersonDict = string.IsNullOrEmpty(value) || value.ToLower() == "etoken" || value.ToLower() == "rutoken" || value.ToLower() == "vdtoken" || value.ToLower().StartsWith("pse://signed/") ? value : @"pse://signed/" + value;
            }
        }

        public string LocalDict
        {
            get
            {
                return sLocalDict;
            }
            set
            {
                sLocalDict = string.IsNullOrEmpty(value) || value.ToLower() == "etoken" || value.ToLower() == "rutoken" || value.ToLower() == "vdtoken" || value.ToLower().StartsWith("file://") ? value : @"file://" + value;
            }
        }
        public string D_arj_path
        {
            get
            {
                return d_arj_path;
            }
            set
            {
                d_arj_path = value;
                // The setters from here on follow the same rule: only a non-console instance
                // persists the value, under the value name shown.
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "ArjPath", value);
            }
        }
        public string D_att_path
        {
            get
            {
                return d_att_path;
            }
            set
            {
                d_att_path = value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "PathToFile", value);
            }
        }
        public string Prof1Name
        {
            get
            {
                return sProf1Name;
            }
            set
            {
                sProf1Name = value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "Prof1Name", value);
            }
        }
        public string Prof2Name
        {
            get
            {
                return sProf2Name;
            }
            set
            {
                sProf2Name = value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "Prof2Name", value);
            }
        }
        public List<string> Abon
        {
            get
            {
                return abon;
            }
            set
            {
                abon = value;
            }
        }

        /// <summary>
        /// Kept in memory only; Init never loads it and the setter never stores it.
        /// </summary>
        public string Pincode
        {
            get
            {
                return d_pincode;
            }
            set
            {
                d_pincode = value;
            }
        }
        public string D_op_crpt
        {
            get
            {
                return d_op_crpt;
            }
            set
            {
                // The registry gets the prefixed form too, so Init loads it back unchanged.
                d_op_crpt = string.IsNullOrEmpty(value) || value.ToLower() == "etoken" || value.ToLower() == "rutoken" || value.ToLower() == "vdtoken" || value.ToLower().StartsWith("pse://signed/") ? value : @"pse://signed/" + value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "OpenCryptKeyPath", d_op_crpt);
            }
        }
        public string D_op_ca
        {
            get
            {
                return d_op_ca;
            }
            set
            {
                d_op_ca = string.IsNullOrEmpty(value) || value.ToLower() == "etoken" || value.ToLower() == "rutoken" || value.ToLower() == "vdtoken" || value.ToLower().StartsWith("file://") ? value : @"file://" + value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "OpenKeyPath", d_op_ca);
            }
        }
        public string Ldap
        {
            get
            {
                return d_sec_key;
            }
            set
            {
                d_sec_key = string.IsNullOrEmpty(value) || value.ToLower().StartsWith("ldap://") ? value : @"ldap://" + value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "KeyPath", value);
            }
        }

        public string D_op_crpt2
        {
            get
            {
                return d_op_crpt2;
            }
            set
            {
                d_op_crpt2 = string.IsNullOrEmpty(value) || value.ToLower() == "etoken" || value.ToLower() == "rutoken" || value.ToLower() == "vdtoken" || value.ToLower().StartsWith("pse://signed/") ? value : @"pse://signed/" + value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "OpenCryptKeyPath2", d_op_crpt2);
            }
        }
        public string D_op_ca2
        {
            get
            {
                return d_op_ca2;
            }
            set
            {
                d_op_ca2 = string.IsNullOrEmpty(value) || value.ToLower() == "etoken" || value.ToLower() == "rutoken" || value.ToLower() == "vdtoken" || value.ToLower().StartsWith("file://") ? value : @"file://" + value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "OpenKeyPath2", d_op_ca2);
            }
        }
        /// <summary>
        /// Changing this flag does not switch LocalDict or PersonDict; only Init picks the pair
        /// from it.
        /// </summary>
        public bool IsFirstMain
        {
            get
            {
                return isFirstMain;
            }
            set
            {
                isFirstMain = value;
                // The registry API stores a bool as its string form, "True" or "False", which Init
                // reads back with bool.Parse.
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "FirstMain", value);
            }
        }
        public string D_drive
        {
            get
            {
                return d_drive;
            }
            set
            {
                d_drive = value;
                if (!IsCMD)
                    Registry.SetValue(Path.Combine(userRoot, "NewSignEx"), "KeyDev", value);
            }
        }
        public void Init()
        {
            // Registry.GetValue returns null when the key or the value is missing, so unsaved
            // settings stay null.
            d_drive = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "KeyDev", null);
            d_sec_key = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "KeyPath", null);
            d_op_ca = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "OpenKeyPath", null);
            d_op_crpt = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "OpenCryptKeyPath", null);
            d_op_ca2 = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "OpenKeyPath2", null);
            d_op_crpt2 = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "OpenCryptKeyPath2", null);
            d_att_path = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "PathToFile", null);
            d_arj_path = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "ArjPath", null);
            sProf1Name = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "Prof1Name", null);
            sProf2Name = (string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "Prof2Name", null);
            if (!string.IsNullOrEmpty(d_att_path))
            {
                // When no attachment path is stored, log stays null.
                log = new Log(d_att_path);
            }

            // A missing FirstMain value counts as true, so a fresh install starts on the first
            // pair of paths.
            if (Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "FirstMain", null) == null)
            {
                isFirstMain = true;
            }
            else
            {
                isFirstMain = bool.Parse((string)Registry.GetValue(Path.Combine(userRoot, "NewSignEx"), "FirstMain", "true"));
            }
            // True selects OpenKeyPath/OpenCryptKeyPath; false selects the
            // OpenKeyPath2/OpenCryptKeyPath2 pair.
            if (isFirstMain)
            {
                sLocalDict = d_op_ca;
                sPersonDict = d_op_crpt;
            }
            else
            {
                sLocalDict = d_op_ca2;
                sPersonDict = d_op_crpt2;
            }

        }


    }
}
