/*
 * Checks TabInstaller against layout files made by Device.NewLayout. Install must add today.page
 * one order past the highest existing page and keep a backup of the original. It must leave the
 * rest of the text as written and change nothing on a second run. Uninstall must drop today.page,
 * move the later pages down one order and also be repeatable.
 */
using System.IO;
using Xunit;

namespace ManilaToday.Tests
{
    public class TabInstallerTests
    {
        [Fact]
        public void InstallAddsTheTabOncePastTheHighestOrderAndKeepsRawAmpersands()
        {
            // Orders 0, 2, 1 make the highest order 2 whatever the document order, so the new tab
            // should get 3; the title holds a raw & that a strict XML parser rejects, and it must
            // survive as written.
            Device.NewLayout("<Page Order=\"0\" Name=\"home.page\" /><Page Order=\"2\" Name=\"music.page\" Title=\"Music & Radio\" /><Page Order=\"1\" Name=\"people.page\" />");
            string original = Device.ReadLayout();

            TabInstaller.InstallTodayTab();
            string installed = Device.ReadLayout();
            Assert.Contains("<Page Order=\"3\" PackageName=\"HTC\" Title=\"Today Screen\" Name=\"today.page\">", installed);
            Assert.Contains("Title=\"Music & Radio\"", installed);
            // The .bak file must hold the layout exactly as it was before the install.
            Assert.Equal(original, File.ReadAllText(Device.LayoutFile + ".bak", System.Text.Encoding.Unicode));

            // A second install must leave both the layout and the backup unchanged, so the tab is
            // added once and the backup is not overwritten.
            TabInstaller.InstallTodayTab();
            Assert.Equal(installed, Device.ReadLayout());
            Assert.Equal(original, File.ReadAllText(Device.LayoutFile + ".bak", System.Text.Encoding.Unicode));
        }

        [Fact]
        public void UninstallMovesTheLaterPagesDownAndLeavesAFileWithoutTheTab()
        {
            // today.page sits at order 1, so people and music should move from 2 and 3 to 1 and 2,
            // while home at 0 stays put.
            Device.NewLayout("<Page Order=\"0\" Name=\"home.page\" /><Page Order=\"1\" Name=\"today.page\" /><Page Order=\"2\" Name=\"people.page\" /><Page Order=\"3\" Name=\"music.page\" />");

            TabInstaller.UnInstalTodayTab();
            string removed = Device.ReadLayout();
            Assert.DoesNotContain("today.page", removed);
            Assert.Contains("<Page Order=\"0\" Name=\"home.page\" />", removed);
            Assert.Contains("<Page Order=\"1\" Name=\"people.page\" />", removed);
            Assert.Contains("<Page Order=\"2\" Name=\"music.page\" />", removed);

            // With no tab left, a second uninstall must not change the file.
            TabInstaller.UnInstalTodayTab();
            Assert.Equal(removed, Device.ReadLayout());
        }
    }
}
