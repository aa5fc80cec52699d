/*
 * Holds one Today item's values. SettingsManager.GetPlugins fills these objects, and MainForm
 * keeps each one as a list row's Tag. On Save, MainForm overwrites Enabled and Order from the
 * row's check box and position, then hands the same objects to SettingsManager.Update.
 */
namespace ManilaToday
{
    class PluginInfo
    {
        string name;
        bool enabled;
        int type;
        int order;
        bool hasOptions;
        string dllPath;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        public bool HasOptions
        {
            get { return hasOptions; }
            set { hasOptions = value; }
        }

        public string DllPath
        {
            get { return dllPath; }
            set { dllPath = value; }
        }
    }
}
