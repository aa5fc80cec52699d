/*
 * Loads the saved settings when the form loads and shows them in the controls, with the Today
 * items listed in a checked list sorted by their stored order. Save writes the controls back
 * through SettingsManager. It then renumbers each item's order from its list position and stores
 * the list. Last, it posts WM_USER to a window of class "ManilaToday" if one exists. The settings
 * field is only created in MainForm_Load, so every handler that uses it depends on Load having
 * run. UpdateEnabledControls keeps the enabled state of dependent controls in step with the check
 * boxes and the list selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ManilaToday
{
    partial class MainForm : Form
    {
        /// <summary>
        /// Set in MainForm_Load; save_Click dereferences it, so Save works only after the form has
        /// loaded.
        /// </summary>
        SettingsManager settings;

        public MainForm()
        {
            InitializeComponent();
        }

        void MainForm_Load(object sender, EventArgs e)
        {
            settings = new SettingsManager();
            settings.Init();

            targetPage.SelectedItem = settings.TargetPage;
            useDefaultBackground.Checked = settings.UseDefaultBackground;
            backgroundPath.Text = settings.BackgroundPath;
            overrideTabHeight.Checked = settings.OverrideTabHeight;
            tabHeight.Value = settings.TabHeight;
            tabHeightLandscape.Value = settings.TabHeightLandscape;
            // Called directly because setting Checked to the value it already has raises no
            // CheckedChanged, so the dependent controls would otherwise keep their designer state.
            UpdateEnabledControls(sender, e);

            // Sorting by Order makes the list position match the stored order; Save later turns
            // positions back into orders, so stored orders 5, 1, 9 come back as 1→0, 5→1, 9→2.
            foreach (PluginInfo plugin in settings.GetPlugins().OrderBy(p => p.Order))
            {
                ListViewItem item = new ListViewItem(plugin.Name);
                item.Tag = plugin;
                item.Checked = plugin.Enabled;
                items.Items.Add(item);
            }
        }

        void UpdateEnabledControls(object sender, EventArgs e)
        {
            backgroundPath.Enabled = !useDefaultBackground.Checked;
            tabHeight.Enabled = overrideTabHeight.Checked;
            tabHeightLandscape.Enabled = overrideTabHeight.Checked;
            // Options needs exactly one selected row whose plugin reports options; every Tag is a
            // PluginInfo because Load sets it that way.
            options.Enabled = items.SelectedItems.Count == 1 && ((PluginInfo)items.SelectedItems[0].Tag).HasOptions;
        }

        void MoveSelected(int offset)
        {
            if (items.SelectedItems.Count != 1)
                return;

            ListViewItem item = items.SelectedItems[0];
            // With three items and index 2 selected, Down gives 3, which is out of range, so
            // nothing moves; Up on index 0 gives -1 likewise.
            int index = item.Index + offset;
            if (index < 0 || index >= items.Items.Count)
                return;

            // Because offset is ±1, the target index is still right after removal: moving index 1
            // down removes it and inserts at 2, the new end of a two-item list.
            items.Items.Remove(item);
            items.Items.Insert(index, item);
            // Selecting again keeps the same item selected, so repeated Up or Down clicks keep
            // moving it.
            item.Selected = true;
        }

        void up_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        void down_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }

        void options_Click(object sender, EventArgs e)
        {
            // The button is enabled only when exactly one row is selected, so SelectedItems[0]
            // exists here; the form's handle is passed along with the plugin's DLL path.
            Native.RunOptionsDialog(((PluginInfo)items.SelectedItems[0].Tag).DllPath, Handle);
        }

        void save_Click(object sender, EventArgs e)
        {
            // A page the list does not know is kept as it was read.
            if (targetPage.SelectedItem != null)
            {
                settings.TargetPage = (string)targetPage.SelectedItem;
            }
            settings.UseDefaultBackground = useDefaultBackground.Checked;
            settings.BackgroundPath = backgroundPath.Text;
            settings.OverrideTabHeight = overrideTabHeight.Checked;
            // Value is a decimal; with Maximum at int.MaxValue and the default minimum of 0, the
            // cast to int always fits.
            settings.TabHeight = (int)tabHeight.Value;
            settings.TabHeightLandscape = (int)tabHeightLandscape.Value;
            settings.SaveSettings();

            List<PluginInfo> plugins = new List<PluginInfo>();
            foreach (ListViewItem item in items.Items)
            {
                PluginInfo plugin = (PluginInfo)item.Tag;
                plugin.Enabled = item.Checked;
                // Orders become 0..n-1 in the displayed order, whatever gaps the stored orders
                // had.
                plugin.Order = item.Index;
                plugins.Add(plugin);
            }
            settings.Update(plugins);

            // Tells the running today host to reload its settings.
            IntPtr hwnd = Native.FindWindow("ManilaToday", null);
            // When no such window exists, the settings are still saved and nothing is posted.
            if (hwnd != IntPtr.Zero)
            {
                Native.PostMessage(hwnd, Native.WM_USER, 0, 0);
            }
        }

        void installTab_Click(object sender, EventArgs e)
        {
            TabInstaller.InstallTodayTab();
        }

        void removeTab_Click(object sender, EventArgs e)
        {
            TabInstaller.UnInstalTodayTab();
        }

        void exit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
