/*
 * Each test reseeds the registry and starts a new SettingsManager through Init. It then checks
 * what Init copies, which defaults it supplies, and what a later instance reads back after a save
 * or an Update.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace ManilaToday.Tests
{
    public class SettingsManagerTests
    {
        /// <summary>
        /// A new instance per call means values come from the registry, not from an earlier
        /// object's fields.
        /// </summary>
        static SettingsManager Start()
        {
            SettingsManager settings = new SettingsManager();
            settings.Init();
            return settings;
        }

        [Fact]
        public void InitCopiesTheItemsAndReadsTheDefaults()
        {
            Device.ResetRegistry();
            SettingsManager settings = Start();

            using (RegistryKey items = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\ManilaToday\Items"))
            {
                // Init copies every seeded Today item into ManilaToday\Items; the names are sorted
                // because GetSubKeyNames gives no fixed order.
                Assert.Equal(new[] { "calendar", "date", "tasks" }, items.GetSubKeyNames().OrderBy(n => n));
            }
            Assert.Equal("today", settings.TargetPage);
            Assert.True(settings.UseDefaultBackground);
            Assert.False(settings.OverrideTabHeight);
            // With nothing saved yet, the portrait height defaults to 455 and the landscape height
            // to 300.
            Assert.Equal(455, settings.TabHeight);
            Assert.Equal(300, settings.TabHeightLandscape);
            // The default background path comes from the HomeBackgroundPath value seeded under
            // HTC\Manila.
            Assert.Equal(@"\Windows\home.jpg", settings.BackgroundPath);
        }

        [Fact]
        public void SavedSettingsReadBackAtTheNextStart()
        {
            Device.ResetRegistry();
            SettingsManager settings = Start();
            settings.UseDefaultBackground = false;
            settings.BackgroundPath = @"\Storage Card\mine.png";
            settings.OverrideTabHeight = true;
            settings.TabHeight = 400;
            settings.TabHeightLandscape = 250;
            settings.SaveSettings();

            // A second instance must see every value the first one saved.
            SettingsManager again = Start();
            Assert.Equal("today", again.TargetPage);
            Assert.False(again.UseDefaultBackground);
            Assert.Equal(@"\Storage Card\mine.png", again.BackgroundPath);
            Assert.True(again.OverrideTabHeight);
            Assert.Equal(400, again.TabHeight);
            Assert.Equal(250, again.TabHeightLandscape);
        }

        [Fact]
        public void StockSurvivesARestartAndASecondSave()
        {
            Device.ResetRegistry();
            SettingsManager settings = Start();
            // "stock" is stored in another form and must map back to "stock" on read; saving the
            // read value again must store the same URI as the first save.
            settings.TargetPage = "stock";
            settings.SaveSettings();

            SettingsManager again = Start();
            Assert.Equal("stock", again.TargetPage);
            again.SaveSettings();
            Assert.Equal("Manila://inforwidget.page?page=MyPortfolio",
                Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\ManilaToday", "TargetPage", null));
        }

        [Fact]
        public void UpdateWritesEnabledAndOrderThatGetPluginsReadsBack()
        {
            Device.ResetRegistry();
            SettingsManager settings = Start();
            List<PluginInfo> plugins = settings.GetPlugins().ToList();
            PluginInfo calendar = plugins.Single(p => p.Name == "calendar");
            // A freshly copied item starts disabled, so the Enabled change below is visible.
            Assert.False(calendar.Enabled);
            calendar.Enabled = true;
            calendar.Order = 2;
            settings.Update(plugins);

            // Read through a new instance so the values come from the registry and not from the
            // objects passed to Update.
            Dictionary<string, PluginInfo> read = Start().GetPlugins().ToDictionary(p => p.Name);
            Assert.True(read["calendar"].Enabled);
            Assert.Equal(2, read["calendar"].Order);
            // HasOptions, DllPath and Type must still match the seeded values after Update.
            Assert.True(read["calendar"].HasOptions);
            Assert.Equal(@"\Windows\calendar.dll", read["calendar"].DllPath);
            Assert.Equal(4, read["calendar"].Type);
            Assert.False(read["tasks"].Enabled);
            Assert.False(read["tasks"].HasOptions);
            // The date item was seeded without a DLL value and reads back as "0".
            Assert.Equal("0", read["date"].DllPath);
            Assert.Equal(0, read["date"].Type);
        }
    }
}
