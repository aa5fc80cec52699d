/*
 * Keeps the program's settings and plugin list in the registry. Init must run first. It makes sure
 * the ManilaToday\Items key exists, copies each subkey name of the system Today\Items key into it,
 * and then loads the target page, background and tab-height values into the properties. GetPlugins
 * combines each plugin's Enabled and Order values from ManilaToday\Items with its Type, Options
 * and DLL values from Today\Items, and Update writes only Enabled and Order back. SaveSettings
 * stores the properties again, turning the short page name back into a Manila address through
 * ConvertPageName.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ManilaToday
{
    class SettingsManager
    {
        /// <summary>
        /// The full paths start with the hive name because they go to the static Registry.GetValue
        /// and SetValue calls. MS_TODAY_ITEMS is relative because it is opened under
        /// Registry.LocalMachine.
        /// </summary>
        const string MTDFULL_PATH = @"HKEY_LOCAL_MACHINE\Software\Microsoft\ManilaToday";
        const string MTDFULL_ITEMS_PATH = @"HKEY_LOCAL_MACHINE\Software\Microsoft\ManilaToday\Items\";
        const string HTC_MANILA_PATH = @"HKEY_CURRENT_USER\Software\HTC\Manila";
        const string MS_TODAY_ITEMS = "Software\\Microsoft\\Today\\Items";
        const string MS_ITEMS_FULL_PATH = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Today\Items\";

        bool useDefault;
        string backgroundPath;
        string targetPage;
        int height;
        int heightLandscape;
        bool overrideHeight;

        public bool UseDefaultBackground
        {
            get { return useDefault; }
            set { useDefault = value; }
        }

        public string BackgroundPath
        {
            get { return backgroundPath; }
            set { backgroundPath = value; }
        }

        public string TargetPage
        {
            get { return targetPage; }
            set { targetPage = value; }
        }

        public int TabHeight
        {
            get { return height; }
            set { height = value; }
        }

        public int TabHeightLandscape
        {
            get { return heightLandscape; }
            set { heightLandscape = value; }
        }

        public bool OverrideTabHeight
        {
            get { return overrideHeight; }
            set { overrideHeight = value; }
        }

        /// <summary>
        /// Order matters here. CopyExistingPluginRegs opens ManilaToday\Items with OpenSubKey,
        /// which does not create it, so InitManilaSection must have created it first.
        /// </summary>
        public void Init()
        {
            InitManilaSection();
            CopyExistingPluginRegs();
            LoadMainSettings();
        }

        void LoadMainSettings()
        {
            using (RegistryKey microsoft = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft", true))
            {
                using (RegistryKey manilaToday = microsoft.CreateSubKey("ManilaToday"))
                {
                    TargetPage = (string)manilaToday.GetValue("TargetPage", "Manila://today.page");
                    // The portfolio address that ConvertPageName writes for "stock" reads back
                    // as "stock".
                    if (TargetPage == ConvertPageName("stock"))
                    {
                        TargetPage = "stock";
                    }
                    else if (!string.IsNullOrEmpty(TargetPage))
                    {
                        TargetPage = TargetPage.Replace(@"Manila://",string.Empty).Replace(@".page",string.Empty);
                    }
                    // Booleans are stored as DWords, so any nonzero number reads back as true.
                    UseDefaultBackground = Convert.ToBoolean(manilaToday.GetValue("UseDefaultBackground", true));
                    OverrideTabHeight = Convert.ToBoolean(manilaToday.GetValue("OverrideTabHeight", false));
                    TabHeight = Convert.ToInt32(manilaToday.GetValue("TabHeight", 455));
                    TabHeightLandscape = Convert.ToInt32(manilaToday.GetValue("TabHeightLandscape", 300));
                    // With the default background, the path comes from HKCU\Software\HTC\Manila,
                    // or is null when that key or value is missing. Otherwise the program's own
                    // BackgroundPath value is used, which is also null when absent.
                    if (UseDefaultBackground)
                    {
                        BackgroundPath = (string)Registry.GetValue(HTC_MANILA_PATH, "HomeBackgroundPath", null);
                    }
                    else
                    {
                        BackgroundPath = (string)manilaToday.GetValue("BackgroundPath");
                    }
                }
            }
        }

        /// <summary>
        /// Only makes sure ManilaToday and its Items subkey exist. The empty using blocks just
        /// close the keys that CreateSubKey opens.
        /// </summary>
        void InitManilaSection()
        {
            using (RegistryKey microsoft = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft", true))
            {
                using (RegistryKey manilaToday = microsoft.CreateSubKey("ManilaToday"))
                {
                    using (RegistryKey items = manilaToday.CreateSubKey("Items"))
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Creates an empty ManilaToday\Items subkey for every plugin listed under Today\Items, so
        /// that per-plugin values have a place to go. Subkeys that already exist are opened and
        /// left unchanged, and none are removed.
        /// </summary>
        static void CopyExistingPluginRegs()
        {
            using (RegistryKey orig = Registry.LocalMachine.OpenSubKey(MS_TODAY_ITEMS))
            {
                using (RegistryKey dest = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\ManilaToday\Items", true))
                {
                    string[] names = orig.GetSubKeyNames();
                    foreach (string name in names)
                    {
                        using (RegistryKey sub = dest.CreateSubKey(name))
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one PluginInfo per subkey of Today\Items. Registry.GetValue returns null when the
        /// plugin's key is missing and the given default when only the value is missing, and
        /// Convert turns null into false or 0.
        /// </summary>
        public IEnumerable<PluginInfo> GetPlugins()
        {
            List<PluginInfo> infos = new List<PluginInfo>();
            using (RegistryKey root = Registry.LocalMachine.OpenSubKey(MS_TODAY_ITEMS))
            {
                string[] pluginNames = root.GetSubKeyNames();
                foreach (string plugin in pluginNames)
                {
                    PluginInfo info = new PluginInfo();
                    info.Name = plugin;
                    // A value that cannot be converted leaves Enabled, and below it Type, at
                    // whatever PluginInfo starts with, instead of stopping the whole list.
                    try
                    {
                        info.Enabled = Convert.ToBoolean(Registry.GetValue(MTDFULL_ITEMS_PATH + plugin, "Enabled", 0));
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        info.Type = Convert.ToInt32(Registry.GetValue(MS_ITEMS_FULL_PATH + plugin, "Type", 0));
                    }
                    catch (Exception)
                    {
                    }
                    // Order and Options are not guarded, so a conversion failure here propagates
                    // out of GetPlugins.
                    info.Order = Convert.ToInt32(Registry.GetValue(MTDFULL_ITEMS_PATH + plugin, "Order", 0));
                    info.HasOptions = Convert.ToBoolean(Registry.GetValue(MS_ITEMS_FULL_PATH + plugin, "Options", 0));
                    // When there is no DLL value, the default 0 is converted, so DllPath becomes
                    // the string "0".
                    info.DllPath = Convert.ToString(Registry.GetValue(MS_ITEMS_FULL_PATH + plugin, "DLL", 0));
                    infos.Add(info);
                }
            }
            return infos;
        }

        /// <summary>
        /// Writes Enabled as 1 or 0, and Order, as DWords under ManilaToday\Items\&lt;name&gt;.
        /// Registry.SetValue creates the key if needed. Type, Options and DLL are never written
        /// back.
        /// </summary>
        public void Update(List<PluginInfo> info)
        {
            foreach (PluginInfo plugin in info)
            {
                Registry.SetValue(MTDFULL_ITEMS_PATH + plugin.Name, "Enabled", Convert.ToByte(plugin.Enabled), RegistryValueKind.DWord);
                Registry.SetValue(MTDFULL_ITEMS_PATH + plugin.Name, "Order", plugin.Order, RegistryValueKind.DWord);
            }
        }

        public void SaveSettings()
        {
            using (RegistryKey microsoft = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft", true))
            {
                using (RegistryKey manilaToday = microsoft.CreateSubKey("ManilaToday"))
                {
                    manilaToday.SetValue("TargetPage", ConvertPageName(TargetPage), RegistryValueKind.String);
                    manilaToday.SetValue("UseDefaultBackground", UseDefaultBackground, RegistryValueKind.DWord);
                    manilaToday.SetValue("OverrideTabHeight", OverrideTabHeight, RegistryValueKind.DWord);
                    manilaToday.SetValue("TabHeight", TabHeight, RegistryValueKind.DWord);
                    manilaToday.SetValue("TabHeightLandscape", TabHeightLandscape, RegistryValueKind.DWord);
                    // A null BackgroundPath is stored as an empty string. When the default
                    // background is in use, the HTC path loaded earlier is what gets saved here.
                    manilaToday.SetValue("BackgroundPath", BackgroundPath ?? string.Empty, RegistryValueKind.String);
                }
            }
        }

        private string ConvertPageName(string name)
        {
            switch(name)
            {
                case "stock":
                    return @"Manila://inforwidget.page?page=MyPortfolio";
                default:
                    return string.Format(@"Manila://{0}.page", TargetPage);
            }
            
        }
    }
}
