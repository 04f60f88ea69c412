/*
 * Keeps per-user settings (the last import folder, the last selected ZIP) under a fixed registry
 * key, and works out the device type from the selected ZIP's name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;


namespace VelvaVia
{
    public enum CompanyType : int
    {
        CompanyTypeSoltenex,
        CompanyTypeStellar,
        CompanyTypeGaldadex
    }

    public enum DeviceType : int
    {
        DevSynergy,
        DevAgility
    }
    
    public static class Helper
    {

        //レジストリの保存場所  HKEY_CURRENT_USER\StickBuilder
        const string regKey = ("HKEY_CURRENT_USER\\StickBuilder");

        //レジストリの値... ImportPath(String型)　前回参照していたフォルダ SelectedZip 前回参照したZIP
        const string regValuePath = ("ImportPath");
        const string regValueSelected = ("SelectedZip");
        const string regValueLanguage = ("SelectedLanguage");

        public static string RegedSelectedZip
        {
            get{
                // Returns "???" when the key exists but this value does not, and null when the key
                // itself is missing.
                return (String)Microsoft.Win32.Registry.GetValue(regKey, regValueSelected, "???");
            }
            set{
                // SetValue creates the key on first write.
                Microsoft.Win32.Registry.SetValue(regKey, regValueSelected, value);
            }
        }

        public static string RegedImportPath
        {
            get {
                return (String)Microsoft.Win32.Registry.GetValue(regKey, regValuePath, "");
            }
            set {
                Microsoft.Win32.Registry.SetValue(regKey, regValuePath, value);
            }
        }

        public static DeviceType Device
        {
            get {
                //選択されているZIPで判断する。名前にAGYが付いていればAGY
                string selectedZip = (String)Microsoft.Win32.Registry.GetValue(regKey, regValueSelected, "") ?? "";
                // For example, "PKG-AGY-01.zip" gives DevAgility, while "PKG-AGY.zip" or an empty
                // name falls through to DevSynergy.
                if (selectedZip.Contains("-AGY-")) return DeviceType.DevAgility;
                return DeviceType.DevSynergy;
            }
        }
    }
}
