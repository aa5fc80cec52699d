/*
 * Adds or removes a today.page entry in the Root page group of an XML tab configuration file under
 * \Windows. The file is read as UTF-16 with every "&" escaped so that raw ampersands parse, and it
 * is written back with that escaping undone and the read-only flag set. InstallTodayTab backs the
 * file up once and then appends the page with an Order one above the highest. UnInstalTodayTab
 * removes it and shifts later pages down so the orders stay contiguous. Two helpers write or
 * delete a matching tab entry under HKLM\Software\HTC\Manila\Configuration.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;
using Microsoft.Win32;

namespace ManilaToday
{
    class TabInstaller
    {
        static readonly Encoding _fileEncoding = Encoding.GetEncoding("utf-16");
        const string ManilaTabsFile = @"\Windows\26948339_manila";
        const string BackupFile = @"\Windows\26948339_manila.bak";

        static XmlDocument GetConfigManilaDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            //Seems, that we have problem with encoding. There is still "utf" in xml instruction of 26948339_manila file
            //but if we truing to open this file it throws an exception becouse it can't auto detect encoding.
            //Force encoding fix the problem 
            using (StreamReader reader = new StreamReader(ManilaTabsFile, _fileEncoding))
            {
                string configFile = reader.ReadToEnd();
                // Every ampersand is escaped, including those that start an entity. A text "a&b"
                // therefore loads as "a&b", and an entity "&lt;" loads as the literal text "&lt;".
                // SaveConfigManilaDocument undoes this.
                configFile = configFile.Replace("&", "&amp;");
                doc.LoadXml(configFile);
            }
            return doc;
        }

        /// <summary>
        /// Serializes to memory first and then overwrites the file in UTF-16. The read-only flag is
        /// cleared only if it is set, and it is set again afterwards in every case.
        /// </summary>
        static void SaveConfigManilaDocument(XmlDocument document)
        {
            StringWriter textWriter = new StringWriter();
            document.Save(textWriter);
            FileInfo file = new FileInfo(ManilaTabsFile);
            if ((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                file.Attributes = file.Attributes ^ FileAttributes.ReadOnly;
            }

            using (StreamWriter writer = new StreamWriter(ManilaTabsFile, false, _fileEncoding))
            {
                // Replacing every "&amp;" with "&" reverses the load step, so "a&b", serialized as
                // "a&amp;b", is written out as "a&b" again.
                writer.Write(textWriter.GetStringBuilder().Replace("&amp;", "&").ToString());
            }
            file.Attributes = file.Attributes | FileAttributes.ReadOnly;
        }

        /// <summary>
        /// Needs the Root page group to exist and every Page element in it to have a numeric Order.
        /// If today.page is already present, nothing is written.
        /// </summary>
        public static void InstallTodayTab()
        {
            // Only the first install makes a backup, so later installs keep the earliest copy of
            // the file.
            if (!File.Exists(BackupFile))
            {
                File.Copy(ManilaTabsFile, BackupFile);
            }
            XmlDocument doc = GetConfigManilaDocument();
            XmlNode pageGroup = doc.SelectSingleNode("/Manila/Navigation/PageGroup[@Name=\"Root\"]");
            XmlNode todayPage = pageGroup.SelectSingleNode("Page[@Name=\"today.page\"]");
            if (todayPage == null)
            {
                // Starting at -1 gives the new page Order 0 when the group has no pages. With
                // orders 0, 1 and 2, the new page gets 3.
                int order = -1;
                foreach (XmlNode node in pageGroup.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Element)
                        continue;

                    if (node.Name != "Page")
                        continue;

                    order = Math.Max(order, Int32.Parse(node.Attributes["Order"].Value, CultureInfo.InvariantCulture));
                }

                XmlNode newPage = doc.CreateNode(XmlNodeType.Element, "Page", string.Empty);
                XmlAttribute orderAttr = doc.CreateAttribute("Order");
                orderAttr.Value = (order + 1).ToString(CultureInfo.InvariantCulture);

                XmlAttribute provider = doc.CreateAttribute("PackageName");
                provider.Value = "HTC";

                XmlAttribute nameAttr = doc.CreateAttribute("Name");
                nameAttr.Value = "today.page";

                XmlAttribute titleAttr = doc.CreateAttribute("Title");
                titleAttr.Value = "Today Screen";

                newPage.Attributes.Append(orderAttr);
                newPage.Attributes.Append(provider);
                newPage.Attributes.Append(titleAttr);
                newPage.Attributes.Append(nameAttr);

                newPage.InnerXml = "<ComponentReference Name=\"page\" Mode9Path=\"HTC\\today.mode9\" Component=\"GizmoRoot\" SmartComponent=\"true\"  />" +
                    "<ComponentReference Name=\"icon_normal\"   Mode9Path=\"HTC\\todayicon.mode9\" Component=\"today_Off\" />" +
                    "<ComponentReference Name=\"icon_selected\" Mode9Path=\"HTC\\todayicon.mode9\" Component=\"today_On\" />" +
                    "<ComponentReference Name=\"icon_preview\"  Mode9Path=\"HTC\\todayicon.mode9\" Component=\"today_Preview\" />";

                pageGroup.AppendChild(newPage);

                SaveConfigManilaDocument(doc);
            }
        }

        /// <summary>
        /// Removes today.page if it is present and closes the gap it leaves. With orders 0 to 4 and
        /// today at 2, pages 3 and 4 become 2 and 3. The backup file is not restored.
        /// </summary>
        public static void UnInstalTodayTab()
        {
            XmlDocument doc = GetConfigManilaDocument();
            XmlNode pageGroup = doc.SelectSingleNode("/Manila/Navigation/PageGroup[@Name=\"Root\"]");
            XmlNode todayPage = pageGroup.SelectSingleNode("Page[@Name=\"today.page\"]");

            if (todayPage != null)
            {
                int todayOrder = Int32.Parse(todayPage.Attributes["Order"].Value, CultureInfo.InvariantCulture);
                pageGroup.RemoveChild(todayPage);
                foreach (XmlNode node in pageGroup.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Element)
                        continue;

                    if (node.Name != "Page")
                        continue;

                    int order = Int32.Parse(node.Attributes["Order"].Value, CultureInfo.InvariantCulture);
                    if(order > todayOrder)
                    {
                        node.Attributes["Order"].Value = (order-1).ToString(CultureInfo.InvariantCulture);
                    }
                    
                }

                SaveConfigManilaDocument(doc);
            }

        }

        static void AddTabToRegistry(int pageNumber)
        {
            using (RegistryKey tabs = Registry.LocalMachine.CreateSubKey(string.Format(CultureInfo.InvariantCulture, @"Software\HTC\Manila\Configuration\{0}", pageNumber)))
            {
                tabs.SetValue("Title", "[[Today Screen]]", RegistryValueKind.String);
                tabs.SetValue("PageName", "Manila://today.page", RegistryValueKind.String);
                tabs.SetValue("Enable", 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Deletes the whole Configuration\&lt;pageNumber&gt; subtree, and the delete throws if
        /// that subkey does not exist. It then parses each remaining subkey name as an integer, and
        /// the empty catch passes over any name that is not a number.
        /// </summary>
        static void RemoveTabFromRegistry(int pageNumber)
        {
            using (RegistryKey tabs = Registry.LocalMachine.CreateSubKey(@"Software\HTC\Manila\Configuration"))
            {
                tabs.DeleteSubKeyTree(pageNumber.ToString(CultureInfo.InvariantCulture));
                string[] names = tabs.GetSubKeyNames();
                int index;
                foreach (string name in names)
                {
                    try
                    {
                        index = Int32.Parse(name, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                    }
                }
            }        
        }
    }
}
