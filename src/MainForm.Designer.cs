using System.Drawing;
using System.Windows.Forms;

namespace ManilaToday
{
    partial class MainForm
    {
        Label targetPageLabel;
        ComboBox targetPage;
        CheckBox useDefaultBackground;
        TextBox backgroundPath;
        CheckBox overrideTabHeight;
        Label tabHeightLabel;
        NumericUpDown tabHeight;
        Label tabHeightLandscapeLabel;
        NumericUpDown tabHeightLandscape;
        ListView items;
        Button up;
        Button down;
        Button options;
        MainMenu mainMenu;
        MenuItem save;
        MenuItem menu;
        MenuItem installTab;
        MenuItem removeTab;
        MenuItem exit;

        void InitializeComponent()
        {
            targetPageLabel = new Label();
            targetPage = new ComboBox();
            useDefaultBackground = new CheckBox();
            backgroundPath = new TextBox();
            overrideTabHeight = new CheckBox();
            tabHeightLabel = new Label();
            tabHeight = new NumericUpDown();
            tabHeightLandscapeLabel = new Label();
            tabHeightLandscape = new NumericUpDown();
            items = new ListView();
            up = new Button();
            down = new Button();
            options = new Button();
            mainMenu = new MainMenu();
            save = new MenuItem();
            menu = new MenuItem();
            installTab = new MenuItem();
            removeTab = new MenuItem();
            exit = new MenuItem();

            targetPageLabel.Text = "Target page";
            targetPageLabel.Location = new Point(8, 11);
            targetPageLabel.Size = new Size(90, 20);

            targetPage.Name = "targetPage";
            targetPage.DropDownStyle = ComboBoxStyle.DropDownList;
            targetPage.Items.AddRange(new object[] { "today", "stock" });
            targetPage.Location = new Point(100, 8);
            targetPage.Size = new Size(192, 21);

            useDefaultBackground.Name = "useDefaultBackground";
            useDefaultBackground.Text = "Use default background";
            useDefaultBackground.Location = new Point(8, 36);
            useDefaultBackground.Size = new Size(284, 20);
            useDefaultBackground.CheckedChanged += UpdateEnabledControls;

            backgroundPath.Name = "backgroundPath";
            backgroundPath.Location = new Point(8, 58);
            backgroundPath.Size = new Size(284, 20);

            overrideTabHeight.Name = "overrideTabHeight";
            overrideTabHeight.Text = "Override tab height";
            overrideTabHeight.Location = new Point(8, 86);
            overrideTabHeight.Size = new Size(284, 20);
            overrideTabHeight.CheckedChanged += UpdateEnabledControls;

            tabHeightLabel.Text = "Portrait";
            tabHeightLabel.Location = new Point(8, 111);
            tabHeightLabel.Size = new Size(60, 20);

            tabHeight.Name = "tabHeight";
            tabHeight.Maximum = int.MaxValue;
            tabHeight.Location = new Point(68, 108);
            tabHeight.Size = new Size(70, 20);

            tabHeightLandscapeLabel.Text = "Landscape";
            tabHeightLandscapeLabel.Location = new Point(150, 111);
            tabHeightLandscapeLabel.Size = new Size(70, 20);

            tabHeightLandscape.Name = "tabHeightLandscape";
            tabHeightLandscape.Maximum = int.MaxValue;
            tabHeightLandscape.Location = new Point(222, 108);
            tabHeightLandscape.Size = new Size(70, 20);

            items.Name = "items";
            items.View = View.Details;
            items.CheckBoxes = true;
            items.FullRowSelect = true;
            items.HideSelection = false;
            items.MultiSelect = false;
            items.HeaderStyle = ColumnHeaderStyle.None;
            items.Columns.Add("Item", 260);
            items.Location = new Point(8, 138);
            items.Size = new Size(284, 150);
            items.SelectedIndexChanged += UpdateEnabledControls;

            up.Name = "up";
            up.Text = "Up";
            up.Location = new Point(8, 294);
            up.Size = new Size(90, 24);
            up.Click += up_Click;

            down.Name = "down";
            down.Text = "Down";
            down.Location = new Point(105, 294);
            down.Size = new Size(90, 24);
            down.Click += down_Click;

            options.Name = "options";
            options.Text = "Options";
            options.Location = new Point(202, 294);
            options.Size = new Size(90, 24);
            options.Click += options_Click;

            save.Text = "Save";
            save.Click += save_Click;
            installTab.Text = "Install tab";
            installTab.Click += installTab_Click;
            removeTab.Text = "Remove tab";
            removeTab.Click += removeTab_Click;
            exit.Text = "Exit";
            exit.Click += exit_Click;
            menu.Text = "Menu";
            menu.MenuItems.AddRange(new MenuItem[] { installTab, removeTab, exit });
            mainMenu.MenuItems.AddRange(new MenuItem[] { save, menu });

            Text = "Manila Today";
            ClientSize = new Size(300, 326);
            Menu = mainMenu;
            Controls.AddRange(new Control[] {
                targetPageLabel, targetPage, useDefaultBackground, backgroundPath,
                overrideTabHeight, tabHeightLabel, tabHeight, tabHeightLandscapeLabel, tabHeightLandscape,
                items, up, down, options });
            Load += MainForm_Load;
        }
    }
}
