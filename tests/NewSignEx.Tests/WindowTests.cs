/*
 * Drives the real MainForm inside Ui.Run. Files are dropped onto the list by invoking its private
 * drag-drop handler; then a row is selected, a menu item clicked, and the row's result columns
 * read back. Modal dialogs such as the certificate dictionary, options and about box are answered
 * through Ui.On before the click that opens them. The constructor points OpenKeyPath at the PEM
 * dictionary and OpenCryptKeyPath at the user's store. The options test clears both and lets the
 * window set them.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SKZI;
using Xunit;

namespace NewSignEx.Tests
{
    /// <summary>
    /// The main window's jobs through the real MainForm and its dialogs, under Xvfb.
    /// </summary>
    public class WindowTests
    {
        private string sFile = Env.NewFile("doc.txt", "Платёжное поручение № 3");
        private byte[] aOriginal;

        public WindowTests()
        {
            aOriginal = File.ReadAllBytes(sFile);
            Env.Settings("OpenKeyPath", "file://" + Env.sDict, "OpenCryptKeyPath", "pse://signed/" + Env.sUserP12);
        }

        private static MainForm Open(params string[] aFiles)
        {
            // MainForm gets no arguments, so the list starts empty until files are dropped.
            MainForm form = new MainForm(new string[0]);
            form.Show();
            DataObject data = new DataObject(DataFormats.FileDrop, aFiles);
            // The handler is called directly with a null sender and FileDrop data, since no real
            // drag can take place.
            typeof(MainForm).GetMethod("listView1_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
            return form;
        }

        /// <summary>
        /// Selects the first row and clicks a menu item; gives the row's status, result and signer.
        /// </summary>
        private static string[] Act(MainForm aForm, string aItem)
        {
            ListView list = Ui.Get<ListView>(aForm, "listView1");
            list.Items[0].Selected = true;
            Ui.Get<ToolStripMenuItem>(aForm, aItem).PerformClick();
            // Skipping three subitems leaves the remaining columns, which Act returns as status,
            // result and signer.
            return list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(3).Select(s => s.Text).ToArray();
        }

        private static void Pick(Form aDict, string aSubject)
        {
            DataGridView grid = Ui.Get<DataGridView>(aDict, "dgvCerts");
            grid.ClearSelection();
            // Single throws unless exactly one row holds the subject. Clearing the selection first
            // means only that row is chosen.
            grid.Rows.Cast<DataGridViewRow>().Single(r => ((CCertificate)r.DataBoundItem).Certificate == aSubject).Selected = true;
            Ui.Get<Button>(aDict, "btnOK").PerformClick();
        }

        [Fact]
        public void Files_are_added_once_selected_cleared_and_window_closed()
        {
            string sOther = Env.NewFile("other.txt", "x");
            Ui.Run(ui =>
            {
                // sFile is dropped twice but only two rows result, so a duplicate path is not
                // added again.
                MainForm form = Open(sFile, sOther, sFile);
                ListView list = Ui.Get<ListView>(form, "listView1");
                Assert.Equal(2, list.Items.Count);
                // Row actions stay disabled until a row is selected.
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "tsmSET_CA").Enabled);
                // Ctrl+A goes through the private key handler and selects every row, which enables
                // the actions.
                typeof(MainForm).GetMethod("listView1_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, new KeyEventArgs(Keys.Control | Keys.A) });
                Assert.Equal(2, list.SelectedItems.Count);
                Assert.True(Ui.Get<ToolStripButton>(form, "btnSET_CA").Enabled);
                Ui.Get<ToolStripButton>(form, "ClearSB").PerformClick();
                Assert.Empty(list.Items);
                Assert.False(Ui.Get<ToolStripButton>(form, "btnSET_CA").Enabled);
                Ui.Get<ToolStripButton>(form, "ExitSB").PerformClick();
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void Sign_and_check_a_row()
        {
            Ui.Run(ui =>
            {
                MainForm form = Open(sFile);
                // Setting the signature fills no signer column. Checking shows the user's subject
                // as the signer.
                Assert.Equal(new[] { "Обработан", "КА установлен", "" }, Act(form, "tsmSET_CA"));
                Assert.Equal(new[] { "Обработан", "КА верен", Env.sUser }, Act(form, "tsmCHECK_CA"));
                // No message box may have appeared during either step.
                Assert.Empty(ui.lstMessages);
                form.Close();
            });
        }

        [Fact]
        public void Encrypt_for_a_picked_recipient_then_decrypt()
        {
            Ui.Run(ui =>
            {
                MainForm form = Open(sFile);
                // The answer must be registered before the click, because the dictionary opens
                // modally and Act blocks until it closes.
                ui.On("DictCaForm", f => Pick(f, Env.sUser));
                Assert.Equal(new[] { "Обработан", "Зашифрован", "" }, Act(form, "tsmCRYPT"));
                Assert.NotEqual(aOriginal, File.ReadAllBytes(sFile));
                // Decryption uses the user's store from the settings, which matches the picked
                // recipient.
                Assert.Equal(new[] { "Обработан", "Расшифрован", "" }, Act(form, "tsmDCRPT"));
                Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
                form.Close();
            });
        }

        [Fact]
        public void No_recipient_leaves_the_file()
        {
            Ui.Run(ui =>
            {
                MainForm form = Open(sFile);
                // Closing the dictionary without a pick must end the job with one message and
                // leave the file untouched.
                ui.On("DictCaForm", f => f.Close());
                Act(form, "tsmCRYPT_COMPRESS");
                Assert.Equal("Не было выбрано ни одного абонента, операция не будет выполнена!", ui.lstMessages.Single());
                Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
                form.Close();
            });
        }

        [Fact]
        public void Dictionary_lists_the_active_profile()
        {
            Ui.Run(ui =>
            {
                // No files are needed to open the dictionary from the menu.
                MainForm form = Open();
                string[] rows = null;
                string sHeader = null;
                ui.On("DictCaForm", f =>
                {
                    DataGridView grid = Ui.Get<DataGridView>(f, "dgvCerts");
                    sHeader = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Certificate").HeaderText;
                    rows = grid.Rows.Cast<DataGridViewRow>().Select(r => ((CCertificate)r.DataBoundItem).Certificate).ToArray();
                    f.Close();
                });
                Ui.Get<ToolStripMenuItem>(form, "справочникСертификатовToolStripMenuItem").PerformClick();
                Assert.Equal("Сертификат", sHeader);
                // Both sides are sorted the same way, so the dictionary's row order doesn't
                // matter.
                Assert.Equal(new[] { Env.sBank, Env.sUser, Env.sOther }.OrderBy(s => s), rows.OrderBy(s => s));
                form.Close();
            });
        }

        [Fact]
        public void Options_save_the_profile_and_the_next_action_uses_it()
        {
            // With no settings, the options window is the only place the profile and key paths can
            // come from.
            Env.Settings();
            Ui.Run(ui =>
            {
                MainForm form = Open(sFile);
                bool bKeyDevShown = true;
                ui.On("ConfigForm", f =>
                {
                    Ui.Get<TextBox>(f, "tbProf1").Text = "Бухгалтерия";
                    Ui.Get<TextBox>(f, "tbOpKeyPath").Text = Env.sDict;
                    Ui.Get<TextBox>(f, "tbOpCrptPath").Text = Env.sUserP12;
                    Ui.Get<ComboBox>(f, "cbKeyDev").SelectedIndex = 1;
                    // After index 1 is chosen, the key device text box is expected to be hidden,
                    // and the choice is saved as eToken.
                    bKeyDevShown = Ui.Get<TextBox>(f, "tbKeyDev").Visible;
                    Ui.Get<Button>(f, "buttonOK").PerformClick();
                });
                Ui.Get<ToolStripMenuItem>(form, "опцииToolStripMenuItem").PerformClick();
                Assert.False(bKeyDevShown);
                Assert.EndsWith("(Активен профиль 1 Бухгалтерия)", form.Text);
                Assert.Equal("eToken", Registry.GetValue(@"HKEY_CURRENT_USER\software\NewSignEx", "KeyDev", null));
                // Signing succeeds right after saving, so the new profile is in force without
                // reopening the window.
                Assert.Equal(new[] { "Обработан", "КА установлен", "" }, Act(form, "tsmSET_CA"));
                form.Close();
            });
        }

        [Fact]
        public void About_box_shows_the_version()
        {
            Ui.Run(ui =>
            {
                MainForm form = Open();
                string sVersion = null;
                ui.On("about", f =>
                {
                    sVersion = Ui.Get<Label>(f, "lblVersion").Text;
                    Ui.Get<Button>(f, "btnClose").PerformClick();
                });
                Ui.Get<ToolStripMenuItem>(form, "оПрограммеToolStripMenuItem").PerformClick();
                // The about box's version label must begin with the word for version.
                Assert.StartsWith("Версия ", sVersion);
                form.Close();
            });
        }
    }
}
