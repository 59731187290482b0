/*
 * Windows Forms main window that keeps a list of files and runs one chosen action on the rows the
 * user has selected. Files come from an open dialog or from drag-and-drop, and each row is keyed
 * by its full path so the same file is never listed twice. Each action menu item or toolbar button
 * turns its own control name into an ACTS value in meth.Action and then calls DoWorks. DoWorks
 * builds a signature object from cnfg, asks for recipients when the action encrypts, hands the
 * selected paths to meth, and writes each file's outcome back into its row. ActivateMenu enables
 * the action controls only while at least one row is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.IO;
using SgntrClass2020;
using SKZI;

namespace NewSignEx
{
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared worker. DoWorks sets its Action, certs, sgntr and Files_src before each run, and
        /// the dialogs that receive this form are given access to it.
        /// </summary>
        public ConsoleMet meth;
        /// <summary>
        /// Settings object, also assigned to meth.cnfg. DoWorks calls Init on it again at the start
        /// of every run.
        /// </summary>
        public Config cnfg;

        #region методы и атрибуты, взятые из дизайнера

        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem файлToolStripMenuItem;
        private ToolStripMenuItem открытьToolStripMenuItem;
        private ToolStripMenuItem очиститьToolStripMenuItem;
        private ToolStripMenuItem tsmTO_CRYPT;
        private ToolStripMenuItem tsmTO_TRANS;
        private ToolStripMenuItem tsmCHECK_CA;
        private ToolStripMenuItem tsmSET_CA;
        private ToolStripMenuItem tsmCRYPT;
        private ToolStripMenuItem tsmDCRPT;
        private ToolStripMenuItem tsmDEL_CA;
        private ToolStripMenuItem выходToolStripMenuItem;
        private ToolStripMenuItem настройкаToolStripMenuItem;
        private ToolStripMenuItem опцииToolStripMenuItem;
        private ToolStripMenuItem справочникСертификатовToolStripMenuItem;
        private ToolStripMenuItem помощьToolStripMenuItem;
        private ToolStripMenuItem оПрограммеToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripButton OpenSB;
        private ToolStripButton ClearSB;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnTO_CRYPT;
        private ToolStripButton btnCHECK_CA;
        private ToolStripButton btnSET_CA;
        private ToolStripButton btnDCRPT;
        private ToolStripButton btnDEL_CA;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnCRYPT_MGTU;
        private ToolStripButton btnCRYPT_FSFM;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton ExitSB;
        private ListView listView1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ToolStripMenuItem tsmCRYPT_MGTU;
        private ToolStripMenuItem tsmCRYPT_FSFM;
        private ToolStripMenuItem tsmCOMP;
        private ToolStripMenuItem tsmDECOMP;
        private ToolStripMenuItem tsmCHKDETCH;
        private ToolStripMenuItem tsmCRYPT_COMPRESS;
        private ToolStripButton btnCRYPT_COMPRESS;
        private ToolStripMenuItem tsmENC_INFO;
        #endregion

        #region конструкторы

        /// <summary>
        /// Builds the layout first, then the worker and settings, and links them before the title
        /// reads meth.cnfg.
        /// </summary>
        public MainForm(string[] args)
        {
            InitializeComponent();
            meth = new ConsoleMet(); 
            cnfg = new Config(false);
            meth.cnfg = cnfg;
            meth.Files_src = new List<FileInfo>();
            // Adds the active profile to the title. For example, with IsFirstMain true and
            // Prof1Name "A", the text " (Активен профиль 1 A)" is appended.
            this.Text = this.Text + " (Активен профиль " + (meth.cnfg.IsFirstMain ? "1 " + meth.cnfg.Prof1Name : "2 " + meth.cnfg.Prof2Name) + ")";
        }
        #endregion

        #region обработчики обычных событий
        /// <summary>
        /// Also wired to the "Открыть" menu item. A multi-select dialog adds each chosen file as a
        /// row with name, directory and size.
        /// </summary>
        private void OpenSB_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Multiselect = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInfo file;
                foreach (string fileName in openFileDialog1.FileNames)
                {
                    file = new FileInfo(fileName);
                    string[] info = { file.Name, file.DirectoryName, file.Length.ToString() };
                    ListViewItem it = new ListViewItem(info);
                    // The row key is the full path, which is what Find matches on here and in
                    // DoWorks.
                    it.Name = file.FullName;
                    // Skips a file whose path is already a row key, so adding the same file again
                    // leaves the list unchanged.
                    if (listView1.Items.Find(file.FullName, false).Length == 0)
                    {
                        listView1.Items.Add(it);
                    }
                }
            }
            // Adding rows does not change the selection, but this keeps the action controls in
            // step with it.
            ActivateMenu();
        }

        private void ExitSB_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Modal settings dialog, given this form so it can reach meth and cnfg.
        /// </summary>
        private void опцииToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConfigForm f = new ConfigForm(this);
            f.ShowDialog();
        }

        /// <summary>
        /// Modal certificate directory dialog, opened from the settings menu.
        /// </summary>
        private void справочникОККАToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DictCaForm f = new DictCaForm(this);
            f.ShowDialog();
        }

        /// <summary>
        /// Shared by every action menu item. Substring(3) drops the three-letter "tsm" prefix, so
        /// "tsmCRYPT_MGTU" becomes "CRYPT_MGTU", which CnvrtToAct maps to ACTS.CRYPT_MGTU.
        /// </summary>
        private void установитьКАToolStripMenuItem_Click(object sender, EventArgs e)
        {
            meth.Action = CnvrtToAct(((ToolStripMenuItem)sender).Name.Substring(3));
            DoWorks();
        }

        private void btnTO_CRYPT_Click(object sender, EventArgs e)
        {
            // Toolbar counterpart of the handler above. The "btn" prefix is also three letters, so
            // "btnDEL_CA" becomes "DEL_CA".
            meth.Action = CnvrtToAct((((ToolStripButton)sender).Name.Substring(3)));
            DoWorks();
        }
        /// <summary>
        /// Runs meth.Action over the selected rows. The inner finally always disposes the signature
        /// object and restores the cursor and menu, including on the early returns.
        /// </summary>
        private void DoWorks()
        {
            try
            {
                // Re-reads the settings so changes made in the options dialog apply to this run.
                cnfg.Init();
                int index;
                string name;
                string path;
                string size;
                DictCaForm dictInput;
                // A new signature object is built from the current settings on every run and is
                // disposed in the finally below.
                meth.sgntr = new ClsSignatureNew(cnfg.LocalDict, cnfg.PersonDict, cnfg.Ldap, cnfg.Pincode, false);
                try
                {
                    // инициализируем само приложение 
                    // создаем файловые объекты и проверяем наличие ресурсов
                    // читаем справочник КА, абонентов и подключаемся к ДО
                    meth.sgntr.Init();
                    // Starts an empty source list so files from an earlier run are not processed
                    // again.
                    meth.Files_src = new List<FileInfo>();
                    // These six actions encrypt and need at least one recipient, which is chosen
                    // in the directory dialog.
                    if (meth.Action == ACTS.CRYPT || meth.Action == ACTS.CRYPT_MGTU || meth.Action == ACTS.TO_CRYPT || meth.Action == ACTS.TO_TRANS || meth.Action == ACTS.CRYPT_FSFM || meth.Action == ACTS.CRYPT_COMPRESS)
                    {
                        dictInput = new DictCaForm(this);
                        dictInput.Text = "Укажите абонента, на которого будет зашифрован файл";
                        // The list is emptied before the dialog, so a count of zero afterwards
                        // means nothing was added while it was open.
                        meth.certs = new List<CCertificate>();
                        dictInput.ShowDialog();
                        dictInput.Dispose();
                        if (meth.certs.Count == 0)
                        {
                            MessageBox.Show("Не было выбрано ни одного абонента, операция не будет выполнена!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        // These three actions also ask meth.AbortOperation, and a true result
                        // cancels the run before any file is touched.
                        if (meth.Action == ACTS.CRYPT_MGTU || meth.Action == ACTS.TO_CRYPT || meth.Action == ACTS.TO_TRANS)
                        {
                            if (meth.AbortOperation()) { return; }
                        }
                    }
                    this.Cursor = Cursors.WaitCursor;
                    foreach (ListViewItem f in listView1.SelectedItems)
                    {
                        // Rebuilds each path from column 1 (directory) and column 0 (name). Only
                        // selected rows are processed.
                        meth.Files_src.Add(new FileInfo(Path.Combine(f.SubItems[1].Text , f.SubItems[0].Text)));
                    }
                    //список файлов
                    meth.CreateProcFileList(); 

                    //файлы для обработки
                    foreach (ProcFile p in meth.Files_Proc)
                    {
                        //выполнить команду и захватить результат    
                        meth.DoCommand(p);
                        // Logging is optional. A null log simply skips writing the per-file code
                        // and result.
                        if (cnfg.log != null)
                        {
                            cnfg.log.Write
                                (p.ErrCode
                                , "Файл " + p.file.FullName + " " 
                                + p.result + p.resultLog
                                , true);
                        }
                        // Relies on every processed file's full path matching a row key, because
                        // Find's first match gives the index of the row to update.
                        index = listView1.Items.IndexOf(listView1.Items.Find(p.file.FullName, false)[0]);
                        name = listView1.Items[index].SubItems[0].Text;
                        path = listView1.Items[index].SubItems[1].Text;
                        size = p.file.Length.ToString();
                        // Replaces the row at the same index with six columns: name, path, current
                        // size, status, result text and signature owner.
                        listView1.Items.RemoveAt(index);
                        listView1.Items.Insert(index, new ListViewItem(new string[] { name, path, size
                            , p.IsError?"Есть ошибки" : "Обработан", p.result, p.sign_owner }));
                        // The new item is given the full-path key again, so later Find calls and
                        // duplicate checks still match this row.
                        listView1.Items[index].Name = p.file.FullName;
                    }
                }
                finally
                {
                    // Disposes the signature object after success, failure or an early return.
                    if (meth.sgntr != null) //убьем библиотеку
                    {
                        meth.sgntr.Dispose();
                    }
                    // Also after an error, so the wait cursor and the menu follow the list again.
                    this.Cursor = Cursors.Default;
                    ActivateMenu();
                }
            }
            catch (ScExceptions ex)
            {
                MessageBox.Show("Возникла ошибка.\r\nКод :" + ((int)ex.errcode).ToString() + "(" + ex.Message +
                    ").\r\nУстраните ошибку, после чего перезапустите программу и повторите операцию","Ошибка", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            catch (SgntrClass.SignatureException exC)
            {
                MessageBox.Show("Возникла ошибка.\r\nКод :" + exC.ErrCode.ToString() + "(" + exC.Message +
                    ").\r\nУстраните ошибку, после чего перезапустите программу и повторите операцию", "Ошибка", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Maps a control name without its prefix to an action. "COMP" maps to COMPRESS, and any
        /// text not listed gives ACTS.NONE.
        /// </summary>
        private ACTS CnvrtToAct(String action)
        {
            switch (action)
            {
                case "TO_CRYPT":
                    return ACTS.TO_CRYPT;
                case "TO_TRANS":
                    return ACTS.TO_TRANS;
                case "SET_CA":
                    return ACTS.SET_CA;
                case "CHECK_CA":
                    return ACTS.CHECK_CA;
                case "CRYPT":
                    return ACTS.CRYPT;
                case "DCRPT":
                    return ACTS.DCRPT;
                case "DEL_CA":
                    return ACTS.DEL_CA;
                case "CRYPT_MGTU":
                    return ACTS.CRYPT_MGTU;
                case "CRYPT_FSFM":
                    return ACTS.CRYPT_FSFM;
                case "COMP":
                    return ACTS.COMPRESS;
                case "DECOMP":
                    return ACTS.DECOMP;
                case "CHKDETCH":
                    return ACTS.CHKDETCH;
                case "CRYPT_COMPRESS":
                    return ACTS.CRYPT_COMPRESS;
                case "ENC_INFO":
                    return ACTS.ENC_INFO;

            }
            return ACTS.NONE;
        }
        /// <summary>
        /// Removes every row. With no rows left, nothing is selected, so ActivateMenu disables the
        /// actions.
        /// </summary>
        private void ClearSB_Click(object sender, EventArgs e)
        {
            listView1.Items.Clear();
            ActivateMenu();
        }

        /// <summary>
        /// Adds dropped files with the same row format and path-key duplicate check as
        /// OpenSB_Click.
        /// </summary>
        private void listView1_DragDrop(object sender, DragEventArgs e)
        {
            FileInfo file;
            foreach (string f in (string[])e.Data.GetData(DataFormats.FileDrop))
            {
                file = new FileInfo(f);
                    string[] info = { file.Name, file.DirectoryName, file.Length.ToString() };
                    ListViewItem it = new ListViewItem(info);
                    it.Name = file.FullName;
                    if (listView1.Items.Find(file.FullName, false).Length == 0)
                    {
                        listView1.Items.Add(it);
                    }
            }
            ActivateMenu();
        }

        /// <summary>
        /// Allows a copy effect only for file drops. Any other data keeps the default effect, so
        /// the drop is refused.
        /// </summary>
        private void listView1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }
        #endregion

        #region методы для перекрашивания формы 
        /// <summary>
        /// Enables or disables every action menu item and toolbar button together based on the
        /// selection. The sub-items under tsmCRYPT are reached through their parent, which is
        /// switched here.
        /// </summary>
        private void ActivateMenu()
        {
            if (listView1.SelectedItems.Count > 0)
            {
                tsmCHECK_CA.Enabled = true;
                tsmCRYPT.Enabled    = true;
                tsmDEL_CA.Enabled = true;
                tsmSET_CA.Enabled = true;
                tsmTO_CRYPT.Enabled = true;
                tsmTO_TRANS.Enabled = true;
                tsmDCRPT.Enabled = true;
                tsmCOMP.Enabled = true;
                tsmDECOMP.Enabled = true;
                tsmCHKDETCH.Enabled = true;
                tsmCRYPT_COMPRESS.Enabled = true;
                tsmENC_INFO.Enabled = true;

                btnCHECK_CA.Enabled = true;
                btnCRYPT_FSFM.Enabled = true;
                btnCRYPT_MGTU.Enabled = true;
                btnDCRPT.Enabled = true;
                btnDEL_CA.Enabled = true;
                btnSET_CA.Enabled = true;
                btnTO_CRYPT.Enabled = true;
                btnCRYPT_COMPRESS.Enabled = true;
            }
            else
            {
                tsmCHECK_CA.Enabled = false;
                tsmCRYPT.Enabled = false;
                tsmDEL_CA.Enabled = false;
                tsmSET_CA.Enabled = false;
                tsmTO_CRYPT.Enabled = false;
                tsmTO_TRANS.Enabled = false;
                tsmDCRPT.Enabled = false;
                tsmCOMP.Enabled = false;
                tsmDECOMP.Enabled = false;
                tsmCHKDETCH.Enabled = false;
                tsmCRYPT_COMPRESS.Enabled = false;
                tsmENC_INFO.Enabled = false;

                btnCHECK_CA.Enabled = false;
                btnCRYPT_FSFM.Enabled = false;
                btnCRYPT_MGTU.Enabled = false;
                btnDCRPT.Enabled = false;
                btnDEL_CA.Enabled = false;
                btnSET_CA.Enabled = false;
                btnTO_CRYPT.Enabled = false;
                btnCRYPT_COMPRESS.Enabled = false;
            }
        }

        private void оПрограммеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            about abpanel = new about();
            abpanel.ShowDialog();
        }
        #endregion

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ActivateMenu();
        }

        /// <summary>
        /// Ctrl+A selects every row. Each selection change raises SelectedIndexChanged, which
        /// refreshes the menu.
        /// </summary>
        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Control)
            {
                foreach (ListViewItem item in listView1.Items)
                {
                    item.Selected = true;
                }
            }

        }
        #region методы без обработки событий 
        /// <summary>
        /// Disposes the designer components container when disposing is true, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }   

        /// <summary>
        /// Creates and lays out the menu, toolbar and list, and wires every Click and list event to
        /// the handlers above. Action controls start disabled, and AllowDrop on the list is needed
        /// for the drag handlers to fire.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new MenuStrip();
            this.файлToolStripMenuItem = new ToolStripMenuItem();
            this.открытьToolStripMenuItem = new ToolStripMenuItem();
            this.очиститьToolStripMenuItem = new ToolStripMenuItem();
            this.tsmTO_CRYPT = new ToolStripMenuItem();
            this.tsmTO_TRANS = new ToolStripMenuItem();
            this.tsmCHECK_CA = new ToolStripMenuItem();
            this.tsmCHKDETCH = new ToolStripMenuItem();
            this.tsmSET_CA = new ToolStripMenuItem();
            this.tsmCRYPT = new ToolStripMenuItem();
            this.tsmCRYPT_MGTU = new ToolStripMenuItem();
            this.tsmCRYPT_FSFM = new ToolStripMenuItem();
            this.tsmCRYPT_COMPRESS = new ToolStripMenuItem();
            this.tsmDCRPT = new ToolStripMenuItem();
            this.tsmDEL_CA = new ToolStripMenuItem();
            this.tsmCOMP = new ToolStripMenuItem();
            this.tsmDECOMP = new ToolStripMenuItem();
            this.tsmENC_INFO = new ToolStripMenuItem();
            this.выходToolStripMenuItem = new ToolStripMenuItem();
            this.настройкаToolStripMenuItem = new ToolStripMenuItem();
            this.опцииToolStripMenuItem = new ToolStripMenuItem();
            this.справочникСертификатовToolStripMenuItem = new ToolStripMenuItem();
            this.помощьToolStripMenuItem = new ToolStripMenuItem();
            this.оПрограммеToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip1 = new ToolStrip();
            this.OpenSB = new ToolStripButton();
            this.ClearSB = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnTO_CRYPT = new ToolStripButton();
            this.btnCHECK_CA = new ToolStripButton();
            this.btnSET_CA = new ToolStripButton();
            this.btnDCRPT = new ToolStripButton();
            this.btnDEL_CA = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.btnCRYPT_MGTU = new ToolStripButton();
            this.btnCRYPT_FSFM = new ToolStripButton();
            this.btnCRYPT_COMPRESS = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.ExitSB = new ToolStripButton();
            this.listView1 = new ListView();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.файлToolStripMenuItem,
            this.настройкаToolStripMenuItem,
            this.помощьToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = ToolStripRenderMode.System;
            this.menuStrip1.Size = new Size(840, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // файлToolStripMenuItem
            // 
            this.файлToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.открытьToolStripMenuItem,
            this.очиститьToolStripMenuItem,
            this.tsmTO_CRYPT,
            this.tsmTO_TRANS,
            this.tsmCHECK_CA,
            this.tsmCHKDETCH,
            this.tsmSET_CA,
            this.tsmCRYPT,
            this.tsmCRYPT_COMPRESS,
            this.tsmDCRPT,
            this.tsmDEL_CA,
            this.tsmCOMP,
            this.tsmDECOMP,
            this.tsmENC_INFO,
            this.выходToolStripMenuItem});
            this.файлToolStripMenuItem.Name = "файлToolStripMenuItem";
            this.файлToolStripMenuItem.Size = new Size(48, 20);
            this.файлToolStripMenuItem.Text = "Файл";
            // 
            // открытьToolStripMenuItem
            // 
            this.открытьToolStripMenuItem.Name = "открытьToolStripMenuItem";
            this.открытьToolStripMenuItem.Size = new Size(416, 22);
            this.открытьToolStripMenuItem.Text = "Открыть";
            this.открытьToolStripMenuItem.Click += new EventHandler(this.OpenSB_Click);
            // 
            // очиститьToolStripMenuItem
            // 
            this.очиститьToolStripMenuItem.Name = "очиститьToolStripMenuItem";
            this.очиститьToolStripMenuItem.Size = new Size(416, 22);
            this.очиститьToolStripMenuItem.Text = "Очистить";
            this.очиститьToolStripMenuItem.Click += new EventHandler(this.ClearSB_Click);
            // 
            // tsmTO_CRYPT
            // 
            this.tsmTO_CRYPT.Enabled = false;
            this.tsmTO_CRYPT.Name = "tsmTO_CRYPT";
            this.tsmTO_CRYPT.Size = new Size(416, 22);
            this.tsmTO_CRYPT.Text = "Установить КА и зашифровать на ГУ БАНКА РОССИИ по ЦФО";
            this.tsmTO_CRYPT.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmTO_TRANS
            // 
            this.tsmTO_TRANS.Enabled = false;
            this.tsmTO_TRANS.Name = "tsmTO_TRANS";
            this.tsmTO_TRANS.Size = new Size(416, 22);
            this.tsmTO_TRANS.Text = "Подготовить в адрес на transfer";
            this.tsmTO_TRANS.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmCHECK_CA
            // 
            this.tsmCHECK_CA.Enabled = false;
            this.tsmCHECK_CA.Name = "tsmCHECK_CA";
            this.tsmCHECK_CA.Size = new Size(416, 22);
            this.tsmCHECK_CA.Text = "Проверить КА";
            this.tsmCHECK_CA.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmCHKDETCH
            // 
            this.tsmCHKDETCH.Enabled = false;
            this.tsmCHKDETCH.Name = "tsmCHKDETCH";
            this.tsmCHKDETCH.Size = new Size(416, 22);
            this.tsmCHKDETCH.Text = "Проверить КА отделенный";
            this.tsmCHKDETCH.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmSET_CA
            // 
            this.tsmSET_CA.Enabled = false;
            this.tsmSET_CA.Name = "tsmSET_CA";
            this.tsmSET_CA.Size = new Size(416, 22);
            this.tsmSET_CA.Text = "Установить КА";
            this.tsmSET_CA.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmCRYPT
            // 
            this.tsmCRYPT.DropDownItems.AddRange(new ToolStripItem[] {
            this.tsmCRYPT_MGTU,
            this.tsmCRYPT_FSFM});
            this.tsmCRYPT.Enabled = false;
            this.tsmCRYPT.Name = "tsmCRYPT";
            this.tsmCRYPT.Size = new Size(416, 22);
            this.tsmCRYPT.Text = "Зашифровать";
            this.tsmCRYPT.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmCRYPT_MGTU
            // 
            this.tsmCRYPT_MGTU.Name = "tsmCRYPT_MGTU";
            this.tsmCRYPT_MGTU.Size = new Size(245, 22);
            this.tsmCRYPT_MGTU.Text = "на ГУ БАНКА РОССИИ по ЦФО";
            this.tsmCRYPT_MGTU.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmCRYPT_FSFM
            // 
            this.tsmCRYPT_FSFM.Name = "tsmCRYPT_FSFM";
            this.tsmCRYPT_FSFM.Size = new Size(245, 22);
            this.tsmCRYPT_FSFM.Text = "на Федеральные службы";
            this.tsmCRYPT_FSFM.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmCRYPT_COMPRESS
            // 
            this.tsmCRYPT_COMPRESS.Enabled = false;
            this.tsmCRYPT_COMPRESS.Name = "tsmCRYPT_COMPRESS";
            this.tsmCRYPT_COMPRESS.Size = new Size(416, 22);
            this.tsmCRYPT_COMPRESS.Text = "Зашифровать со сжатием";
            this.tsmCRYPT_COMPRESS.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmDCRPT
            // 
            this.tsmDCRPT.Enabled = false;
            this.tsmDCRPT.Name = "tsmDCRPT";
            this.tsmDCRPT.Size = new Size(416, 22);
            this.tsmDCRPT.Text = "Расшифровать";
            this.tsmDCRPT.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmDEL_CA
            // 
            this.tsmDEL_CA.Enabled = false;
            this.tsmDEL_CA.Name = "tsmDEL_CA";
            this.tsmDEL_CA.Size = new Size(416, 22);
            this.tsmDEL_CA.Text = "Убрать КА";
            this.tsmDEL_CA.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmCOMP
            // 
            this.tsmCOMP.Enabled = false;
            this.tsmCOMP.Name = "tsmCOMP";
            this.tsmCOMP.Size = new Size(416, 22);
            this.tsmCOMP.Text = "Сжать";
            this.tsmCOMP.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmDECOMP
            // 
            this.tsmDECOMP.Enabled = false;
            this.tsmDECOMP.Name = "tsmDECOMP";
            this.tsmDECOMP.Size = new Size(416, 22);
            this.tsmDECOMP.Text = "Распаковать";
            this.tsmDECOMP.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // tsmENC_INFO
            // 
            this.tsmENC_INFO.Enabled = false;
            this.tsmENC_INFO.Name = "tsmENC_INFO";
            this.tsmENC_INFO.Size = new Size(416, 22);
            this.tsmENC_INFO.Text = "Проверка шифрования";
            this.tsmENC_INFO.Click += new EventHandler(this.установитьКАToolStripMenuItem_Click);
            // 
            // выходToolStripMenuItem
            // 
            this.выходToolStripMenuItem.Name = "выходToolStripMenuItem";
            this.выходToolStripMenuItem.Size = new Size(416, 22);
            this.выходToolStripMenuItem.Text = "Выход";
            this.выходToolStripMenuItem.Click += new EventHandler(this.ExitSB_Click);
            // 
            // настройкаToolStripMenuItem
            // 
            this.настройкаToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.опцииToolStripMenuItem,
            this.справочникСертификатовToolStripMenuItem});
            this.настройкаToolStripMenuItem.Name = "настройкаToolStripMenuItem";
            this.настройкаToolStripMenuItem.Size = new Size(78, 20);
            this.настройкаToolStripMenuItem.Text = "Настройка";
            // 
            // опцииToolStripMenuItem
            // 
            this.опцииToolStripMenuItem.Name = "опцииToolStripMenuItem";
            this.опцииToolStripMenuItem.Size = new Size(222, 22);
            this.опцииToolStripMenuItem.Text = "Опции";
            this.опцииToolStripMenuItem.Click += new EventHandler(this.опцииToolStripMenuItem_Click);
            // 
            // справочникСертификатовToolStripMenuItem
            // 
            this.справочникСертификатовToolStripMenuItem.Name = "справочникСертификатовToolStripMenuItem";
            this.справочникСертификатовToolStripMenuItem.Size = new Size(222, 22);
            this.справочникСертификатовToolStripMenuItem.Text = "Справочник сертификатов";
            this.справочникСертификатовToolStripMenuItem.Click += new EventHandler(this.справочникОККАToolStripMenuItem_Click);
            // 
            // помощьToolStripMenuItem
            // 
            this.помощьToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.оПрограммеToolStripMenuItem});
            this.помощьToolStripMenuItem.Name = "помощьToolStripMenuItem";
            this.помощьToolStripMenuItem.Size = new Size(68, 20);
            this.помощьToolStripMenuItem.Text = "Помощь";
            // 
            // оПрограммеToolStripMenuItem
            // 
            this.оПрограммеToolStripMenuItem.Name = "оПрограммеToolStripMenuItem";
            this.оПрограммеToolStripMenuItem.Size = new Size(149, 22);
            this.оПрограммеToolStripMenuItem.Text = "О программе";
            this.оПрограммеToolStripMenuItem.Click += new EventHandler(this.оПрограммеToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.OpenSB,
            this.ClearSB,
            this.toolStripSeparator1,
            this.btnTO_CRYPT,
            this.btnCHECK_CA,
            this.btnSET_CA,
            this.btnDCRPT,
            this.btnDEL_CA,
            this.toolStripSeparator2,
            this.btnCRYPT_MGTU,
            this.btnCRYPT_FSFM,
            this.btnCRYPT_COMPRESS,
            this.toolStripSeparator3,
            this.ExitSB});
            this.toolStrip1.Location = new Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(840, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // OpenSB
            // 
            this.OpenSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.OpenSB.Image = ((Image)(resources.GetObject("OpenSB.Image")));
            this.OpenSB.ImageTransparentColor = Color.Magenta;
            this.OpenSB.Name = "OpenSB";
            this.OpenSB.Size = new Size(23, 22);
            this.OpenSB.Text = "toolStripButton1";
            this.OpenSB.ToolTipText = "Выбрать файл и поместить в список";
            this.OpenSB.Click += new EventHandler(this.OpenSB_Click);
            // 
            // ClearSB
            // 
            this.ClearSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ClearSB.Image = ((Image)(resources.GetObject("ClearSB.Image")));
            this.ClearSB.ImageTransparentColor = Color.Magenta;
            this.ClearSB.Name = "ClearSB";
            this.ClearSB.Size = new Size(23, 22);
            this.ClearSB.Text = "toolStripButton2";
            this.ClearSB.ToolTipText = "Очистить список файлов";
            this.ClearSB.Click += new EventHandler(this.ClearSB_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // btnTO_CRYPT
            // 
            this.btnTO_CRYPT.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnTO_CRYPT.Enabled = false;
            this.btnTO_CRYPT.Image = ((Image)(resources.GetObject("btnTO_CRYPT.Image")));
            this.btnTO_CRYPT.ImageTransparentColor = Color.Magenta;
            this.btnTO_CRYPT.Name = "btnTO_CRYPT";
            this.btnTO_CRYPT.Size = new Size(23, 22);
            this.btnTO_CRYPT.Text = "toolStripButton3";
            this.btnTO_CRYPT.ToolTipText = "Установить КА и зашифровать на ГУ БАНКА РОССИИ по ЦФО";
            this.btnTO_CRYPT.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // btnCHECK_CA
            // 
            this.btnCHECK_CA.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnCHECK_CA.Enabled = false;
            this.btnCHECK_CA.Image = ((Image)(resources.GetObject("btnCHECK_CA.Image")));
            this.btnCHECK_CA.ImageTransparentColor = Color.Magenta;
            this.btnCHECK_CA.Name = "btnCHECK_CA";
            this.btnCHECK_CA.Size = new Size(23, 22);
            this.btnCHECK_CA.Text = "toolStripButton4";
            this.btnCHECK_CA.ToolTipText = "Проверить КА";
            this.btnCHECK_CA.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // btnSET_CA
            // 
            this.btnSET_CA.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnSET_CA.Enabled = false;
            this.btnSET_CA.Image = ((Image)(resources.GetObject("btnSET_CA.Image")));
            this.btnSET_CA.ImageTransparentColor = Color.Magenta;
            this.btnSET_CA.Name = "btnSET_CA";
            this.btnSET_CA.Size = new Size(23, 22);
            this.btnSET_CA.Text = "toolStripButton5";
            this.btnSET_CA.ToolTipText = "Установить КА";
            this.btnSET_CA.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // btnDCRPT
            // 
            this.btnDCRPT.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnDCRPT.Enabled = false;
            this.btnDCRPT.Image = ((Image)(resources.GetObject("btnDCRPT.Image")));
            this.btnDCRPT.ImageTransparentColor = Color.Magenta;
            this.btnDCRPT.Name = "btnDCRPT";
            this.btnDCRPT.Size = new Size(23, 22);
            this.btnDCRPT.Text = "toolStripButton6";
            this.btnDCRPT.ToolTipText = "Расшифровать";
            this.btnDCRPT.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // btnDEL_CA
            // 
            this.btnDEL_CA.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnDEL_CA.Enabled = false;
            this.btnDEL_CA.Image = ((Image)(resources.GetObject("btnDEL_CA.Image")));
            this.btnDEL_CA.ImageTransparentColor = Color.Magenta;
            this.btnDEL_CA.Name = "btnDEL_CA";
            this.btnDEL_CA.Size = new Size(23, 22);
            this.btnDEL_CA.Text = "toolStripButton7";
            this.btnDEL_CA.ToolTipText = "Убрать КА";
            this.btnDEL_CA.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // btnCRYPT_MGTU
            // 
            this.btnCRYPT_MGTU.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnCRYPT_MGTU.Enabled = false;
            this.btnCRYPT_MGTU.Image = ((Image)(resources.GetObject("btnCRYPT_MGTU.Image")));
            this.btnCRYPT_MGTU.ImageTransparentColor = Color.Magenta;
            this.btnCRYPT_MGTU.Name = "btnCRYPT_MGTU";
            this.btnCRYPT_MGTU.Size = new Size(23, 22);
            this.btnCRYPT_MGTU.Text = "toolStripButton8";
            this.btnCRYPT_MGTU.ToolTipText = "Зашифровать на ГУ БАНКА РОССИИ по ЦФО";
            this.btnCRYPT_MGTU.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // btnCRYPT_FSFM
            // 
            this.btnCRYPT_FSFM.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnCRYPT_FSFM.Enabled = false;
            this.btnCRYPT_FSFM.Image = ((Image)(resources.GetObject("btnCRYPT_FSFM.Image")));
            this.btnCRYPT_FSFM.ImageTransparentColor = Color.Magenta;
            this.btnCRYPT_FSFM.Name = "btnCRYPT_FSFM";
            this.btnCRYPT_FSFM.Size = new Size(23, 22);
            this.btnCRYPT_FSFM.Text = "toolStripButton9";
            this.btnCRYPT_FSFM.ToolTipText = "Зашифровать на ФС";
            this.btnCRYPT_FSFM.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // btnCRYPT_COMPRESS
            // 
            this.btnCRYPT_COMPRESS.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnCRYPT_COMPRESS.Enabled = false;
            this.btnCRYPT_COMPRESS.Image = ((Image)(resources.GetObject("btnCRYPT_COMPRESS.Image")));
            this.btnCRYPT_COMPRESS.ImageTransparentColor = Color.Magenta;
            this.btnCRYPT_COMPRESS.Name = "btnCRYPT_COMPRESS";
            this.btnCRYPT_COMPRESS.Size = new Size(23, 22);
            this.btnCRYPT_COMPRESS.Text = "toolStripButton1";
            this.btnCRYPT_COMPRESS.ToolTipText = "Зашифровать с предварительным сжатием";
            this.btnCRYPT_COMPRESS.Click += new EventHandler(this.btnTO_CRYPT_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // ExitSB
            // 
            this.ExitSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ExitSB.Image = ((Image)(resources.GetObject("ExitSB.Image")));
            this.ExitSB.ImageTransparentColor = Color.Magenta;
            this.ExitSB.Name = "ExitSB";
            this.ExitSB.Size = new Size(23, 22);
            this.ExitSB.Text = "toolStripButton10";
            this.ExitSB.ToolTipText = "Закрыть приложение";
            this.ExitSB.Click += new EventHandler(this.ExitSB_Click);
            // 
            // listView1
            // 
            this.listView1.Activation = ItemActivation.OneClick;
            this.listView1.AllowDrop = true;
            this.listView1.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new Point(0, 49);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(840, 490);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.listView1.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DragDrop += new DragEventHandler(this.listView1_DragDrop);
            this.listView1.DragEnter += new DragEventHandler(this.listView1_DragEnter);
            this.listView1.KeyDown += new KeyEventHandler(this.listView1_KeyDown);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Имя файла";
            this.columnHeader2.Width = 108;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Путь";
            this.columnHeader3.Width = 117;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Размер файла";
            this.columnHeader4.Width = 105;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Статус";
            this.columnHeader5.Width = 79;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Результат";
            this.columnHeader6.Width = 92;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Владелец КА";
            this.columnHeader7.Width = 103;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(840, 539);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "Установка/снятие КА, шифрование/расшифрование файлов";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
