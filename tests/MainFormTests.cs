/*
 * Drives the form end to end on the seeded registry. It checks the last item, moves it up one
 * place and clicks Save. A new SettingsManager then reads back the stored order and enabled flags.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ManilaToday.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void SaveStoresTheCheckedItemsInTheirListOrder()
        {
            Device.ResetRegistry();
            using (MainForm form = new MainForm())
            {
                // Showing the form raises Load, which creates the settings and fills the list.
                form.Show();
                ListView items = (ListView)form.Controls["items"];
                Assert.Equal(3, items.Items.Count);
                ListViewItem last = items.Items[2];
                last.Checked = true;
                last.Selected = true;
                ((Button)form.Controls["up"]).PerformClick();
                // MenuItems[0] is the Save item of the main menu.
                form.Menu.MenuItems[0].PerformClick();
            }

            PluginInfo[] plugins = new SettingsManager().GetPlugins().OrderBy(p => p.Order).ToArray();
            Assert.Equal(new[] { 0, 1, 2 }, plugins.Select(p => p.Order));
            // The checked item moved from index 2 to 1, so only the middle entry is enabled.
            Assert.Equal(new[] { false, true, false }, plugins.Select(p => p.Enabled));
        }
    }
}
