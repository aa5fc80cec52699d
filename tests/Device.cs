/*
 * Sets up a small test device. ResetRegistry clears both Software hives and seeds three Today
 * items plus a home background path. NewLayout creates a fresh working folder holding a UTF-16
 * layout file, and ReadLayout reads that file back. Parallel test runs are disabled because every
 * test shares the registry and the process-wide current directory.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ManilaToday.Tests
{
    /// <summary>
    /// A small phone for the tests. Mono's registry points into a folder of the tests' own
    /// (test.runsettings), and each layout file gets a new working folder.
    /// </summary>
    static class Device
    {
        /// <summary>
        /// Each NewLayout call adds a GUID-named subfolder here, so no test sees another's layout
        /// file.
        /// </summary>
        static readonly string root = Path.Combine(Path.GetTempPath(), "ManilaToday.Tests", "layouts");

        static Device()
        {
            // The static constructor runs before any member, so a run without the redirected
            // registry fails before anything is deleted.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                throw new InvalidOperationException("Run the tests with tests/test.runsettings, which keeps them off the machine's registry.");
        }

        public static void ResetRegistry()
        {
            // The false argument makes a missing Software key not an error, so the first reset on
            // an empty registry works.
            Registry.LocalMachine.DeleteSubKeyTree("Software", false);
            Registry.CurrentUser.DeleteSubKeyTree("Software", false);
            SetItem("calendar", 4, @"\Windows\calendar.dll", true);
            SetItem("tasks", 4, @"\Windows\tasks.dll", false);
            // The date item gets no DLL value; SettingsManagerTests expects its DllPath to read
            // back as "0".
            SetItem("date", 0, null, false);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\HTC\Manila", "HomeBackgroundPath", @"\Windows\home.jpg");
        }

        static void SetItem(string name, int type, string dll, bool hasOptions)
        {
            using (RegistryKey item = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Today\Items\" + name))
            {
                item.SetValue("Type", type);
                if (dll != null) item.SetValue("DLL", dll);
                // Options is written only when true, so its absence is what marks an item without
                // options.
                if (hasOptions) item.SetValue("Options", 1);
            }
        }

        /// <summary>
        /// Read and written against the working folder that NewLayout sets.
        /// </summary>
        public const string LayoutFile = @"\Windows\26948339_manila";

        /// <summary>Makes a new working folder holding the layout file with the given pages.</summary>
        public static void NewLayout(string pages)
        {
            // Changing the current directory affects the whole process, which is one reason tests
            // must not run in parallel.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(root, Guid.NewGuid().ToString("N"))).FullName;
            // The given pages are wrapped in the Root page group and written as UTF-16 to match
            // the declared encoding.
            File.WriteAllText(LayoutFile, "<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<Manila><Navigation><PageGroup Name=\"Root\">"
                + pages + "</PageGroup></Navigation></Manila>", Encoding.Unicode);
        }

        public static string ReadLayout()
        {
            return File.ReadAllText(LayoutFile, Encoding.Unicode);
        }
    }
}
