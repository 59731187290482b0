/*
 * Shows the settings held in the main form's Config object for editing, and writes them back when
 * the user confirms. The constructor copies each Config path into its text box. For any value
 * equal to a token name, it hides the path box and browse button and selects that token in the
 * matching drop-down. The drop-down handlers switch between a file-system path, restored from
 * Config, and a token name stored as the box text itself. Browse buttons fill the boxes from file
 * or folder dialogs, some with a scheme prefix. buttonOK_Click copies every box back into Config,
 * picks the active profile from the selected tab, retitles the main form and closes.
 */
using System;
using System.Windows.Forms;

namespace NewSignEx
{
    /// <summary>
    /// Окно отвечает за отображение и редактирование настроек из Config.
    /// </summary>
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Окно, вышестоящее в приложении
        /// </summary>
        private MainForm MForm;

        /// <summary>
        /// Класс хранения настроек
        /// </summary>
        public Config cnfg;

        /// <summary>
        /// Свсоздает форму с параметрами из объекта настроек
        /// </summary>
        /// <param name="MF">Вышестоящее окно</param>
        public ConfigForm(MainForm MF)
        {
            //Ставим родительскую форму
            MForm = MF;
            // cnfg must be set before the index changes below, because the SelectedIndexChanged
            // handlers they fire read it.
            cnfg = MF.cnfg;

            //Инициализация формы
            InitializeComponent();

            //ставим секретный ключ на диск
            cbKeyDev.SelectedIndex = 0;
            // Together with cbKeyDev above, these selections run after InitializeComponent has
            // wired the SelectedIndexChanged handlers. Each change from -1 to 0 therefore runs the
            // handler's index-0 branch, which fills the path box from Config and shows it.
            // cbKeySecPath has no handler wired, so it only shows its first item.
            cbKeySecPath.SelectedIndex = 0;
            cbOpCrptPath.SelectedIndex = 0;
            cbOpKeyPath.SelectedIndex = 0;
            cbOpCrptPath2.SelectedIndex = 0;
            cbOpKeyPath2.SelectedIndex = 0;

            // The boxes are filled again directly; for token values the box ends up holding the
            // token name, the same text the drop-down item carries.
            tbKeyDev.Text = cnfg.D_drive;
            tbOpKeyPath.Text = cnfg.D_op_ca;
            tbOpCrptPath.Text = cnfg.D_op_crpt;
            tbOpKeyPath2.Text = cnfg.D_op_ca2;
            tbOpCrptPath2.Text = cnfg.D_op_crpt2;
            tbKeySecPath.Text = cnfg.Ldap;
            tbArjPath.Text = cnfg.D_arj_path;
            tbAttPath.Text = cnfg.D_att_path;
            
            // Tab 0 is profile 1, so IsFirstMain false opens on profile 2; buttonOK_Click reads
            // the tab back the same way.
            tcProfile.SelectedIndex = cnfg.IsFirstMain ? 0 : 1;
            tbProf1.Text = cnfg.Prof1Name;
            tbProf2.Text = cnfg.Prof2Name;

            //Если указано что токен подключен к USB, то в графе был указан eToken. Убираем этот показ
            if ((cnfg.D_drive == "eToken") || (cnfg.D_drive == "ruToken") || (cnfg.D_drive == "vdToken"))
            {
                // A token value is shown only by the drop-down, so the path box and browse button
                // are hidden. The box still holds the token name, and that is what buttonOK_Click
                // saves.
                tbKeyDev.Visible = false;
                btnKeyDev.Visible = false;
                // Selecting the token fires cbKeyDev_SelectedIndexChanged, whose non-zero branch
                // hides the same controls again and sets the box to the item text, the same string
                // as D_drive.
                cbKeyDev.SelectedIndex = cbKeyDev.Items.IndexOf(cnfg.D_drive);
            }

            //------------Профиль 1--------------
            if ((cnfg.D_op_ca == "eToken") || (cnfg.D_op_ca == "ruToken") || (cnfg.D_op_ca == "vdToken"))
            {
                tbOpKeyPath.Visible = false;
                btnOpKeyPath.Visible = false;
                // The index is taken from cbKeyDev's list, whose token names sit at positions 1 to
                // 3 just as in cbOpKeyPath. "ruToken", for example, gives 2 in both lists.
                cbOpKeyPath.SelectedIndex = cbKeyDev.Items.IndexOf(cnfg.D_op_ca);
            }

            // Same handling for profile 1's personal directory; the fired handler is
            // cbOpCrptPath_SelectedIndexChanged.
            if ((cnfg.D_op_crpt == "eToken") || (cnfg.D_op_crpt == "ruToken") || (cnfg.D_op_crpt == "vdToken"))
            {
                tbOpCrptPath.Visible = false;
                btnOpCrptPath.Visible = false;
                cbOpCrptPath.SelectedIndex = cbKeyDev.Items.IndexOf(cnfg.D_op_crpt);
            }
            //------------Профиль 2--------------
            if ((cnfg.D_op_ca2 == "eToken") || (cnfg.D_op_ca2 == "ruToken") || (cnfg.D_op_ca2 == "vdToken"))
            {
                // Profile 2 repeats the profile 1 handling on its own controls and its own Config
                // fields.
                tbOpKeyPath2.Visible = false;
                btnOpKeyPath2.Visible = false;
                cbOpKeyPath2.SelectedIndex = cbKeyDev.Items.IndexOf(cnfg.D_op_ca2);
            }

            if ((cnfg.D_op_crpt2 == "eToken") || (cnfg.D_op_crpt2 == "ruToken") || (cnfg.D_op_crpt2 == "vdToken"))
            {
                tbOpCrptPath2.Visible = false;
                btnOpCrptPath2.Visible = false;
                cbOpCrptPath2.SelectedIndex = cbKeyDev.Items.IndexOf(cnfg.D_op_crpt2);
            }
        }

        /// <summary>
        /// Обработчик кнопки открытия папки с ключом
        /// </summary>
        private void btnKeyDev_Click(object sender, EventArgs e)
        {
            // The chosen folder replaces the key-carrier path as a plain path; cancelling the
            // dialog leaves the box unchanged.
            FolderBrowserDialog fd = new FolderBrowserDialog();
            if (fd.ShowDialog() == DialogResult.OK)
            {
                tbKeyDev.Text = fd.SelectedPath;
            }
        }

        /// <summary>
        /// Обработчик кнопки открытия локального справочника
        /// </summary>
        private void btnOpKeyPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                tbOpKeyPath.Text = "file://" + fd.FileName;
            }
        }

        /// <summary>
        /// Обработчик кнопки открытия персонального справочника
        /// </summary>
        private void btnOpCrptPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                tbOpCrptPath.Text = "pse://signed/" + fd.FileName;
            }
        }

        /// <summary>
        /// Обработчик кнопки открытия Сетевого справочника
        /// </summary>
        private void btnKeySecPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fd = new FolderBrowserDialog();
            if (fd.ShowDialog() == DialogResult.OK)
            {
                tbKeySecPath.Text = "ldap://" + fd.SelectedPath;
            }
        }

        /// <summary>
        /// Обработчик кнопки открытия ARJ
        /// </summary>
        private void btnArjPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                // Stored as a plain file path with no prefix, since the label asks for the file
                // itself, not just its folder.
                tbArjPath.Text = fd.FileName;
            }
        }

        /// <summary>
        /// Обработчик кнопки открытия лог-файла
        /// </summary>
        private void btnAttPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                // The log-file path is stored plain, with no prefix.
                tbAttPath.Text = fd.FileName;
            }
        }

        /// <summary>
        /// Обработчик кнопки подтверждения настроек
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            //Переносим значения из полей формы в настройки
            cnfg.D_drive = !String.IsNullOrEmpty(tbKeyDev.Text) ? tbKeyDev.Text : "";
            // Each assignment here turns a null or empty box into "", so these Config fields get a
            // string in every case.
            cnfg.D_op_ca = !String.IsNullOrEmpty(tbOpKeyPath.Text) ? tbOpKeyPath.Text : "";
            cnfg.D_op_crpt = !String.IsNullOrEmpty(tbOpCrptPath.Text) ? tbOpCrptPath.Text : "";
            cnfg.D_op_ca2 = !String.IsNullOrEmpty(tbOpKeyPath2.Text) ? tbOpKeyPath2.Text : "";
            cnfg.D_op_crpt2 = !String.IsNullOrEmpty(tbOpCrptPath2.Text) ? tbOpCrptPath2.Text : "";
            cnfg.Ldap = !String.IsNullOrEmpty(tbKeySecPath.Text) ? tbKeySecPath.Text : "";
            cnfg.D_arj_path = !String.IsNullOrEmpty(tbArjPath.Text) ? tbArjPath.Text : "";
            cnfg.D_att_path = !String.IsNullOrEmpty(tbAttPath.Text) ? tbAttPath.Text : "";
            // Profile 1 is active exactly when its tab, index 0, is the one showing.
            cnfg.IsFirstMain = tcProfile.SelectedIndex == 0 ? true : false;
            cnfg.Prof1Name = !String.IsNullOrEmpty(tbProf1.Text) ? tbProf1.Text : "";
            cnfg.Prof2Name = !String.IsNullOrEmpty(tbProf2.Text) ? tbProf2.Text : "";
            if (cnfg.IsFirstMain)
            {
                // LocalDict and PersonDict take the active profile's two values; the other
                // profile's values stay stored under their own fields.
                cnfg.LocalDict = cnfg.D_op_ca;
                cnfg.PersonDict = cnfg.D_op_crpt;
            }
            else
            {
                cnfg.LocalDict = cnfg.D_op_ca2;
                cnfg.PersonDict = cnfg.D_op_crpt2;
            }
            
            // With profile 1 active and Prof1Name "Main", the title ends in "(Активен профиль 1
            // Main)"; for profile 2 the number 2 and Prof2Name are used.
            MForm.Text = "Установка/снятие КА, шифрование/расшифрование файлов (Активен профиль "+(cnfg.IsFirstMain?"1 "+cnfg.Prof1Name:"2 "+cnfg.Prof2Name)+")";
            // The form closes only after every Config field and the title have been written.
            Close();
        }

        /// <summary>
        /// Обработчик изменения статуса -- ключ на диске, или токен
        /// </summary>
        private void cbKeyDev_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the removable-media choice, where a typed or browsed path is used; the
            // other indices are token names.
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                // Returning to index 0 restores the value saved in Config, not what was in the box
                // before switching. If D_drive is "E:\" and the user picks eToken and then goes
                // back, the box shows "E:\" again.
                tbKeyDev.Text = cnfg.D_drive;
                tbKeyDev.Visible = true;
                btnKeyDev.Visible = true;
            }
            else
            {
                tbKeyDev.Visible = false;
                btnKeyDev.Visible = false;
                // The token name becomes the box text, which buttonOK_Click saves as D_drive; the
                // constructor later recognises it and reselects the token.
                tbKeyDev.Text = cbKeyDev.Items[(sender as ComboBox).SelectedIndex].ToString();
            }
        }

        /// <summary>
        /// Обработчик изменения типа хранения локального справочника
        /// </summary>
        private void cbOpKeyPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same switch as cbKeyDev_SelectedIndexChanged, for profile 1's local directory; index
            // 0 restores D_op_ca.
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                tbOpKeyPath.Text = cnfg.D_op_ca;
                tbOpKeyPath.Visible = true;
                btnOpKeyPath.Visible = true;
            }
            else
            {
                tbOpKeyPath.Visible = false;
                btnOpKeyPath.Visible = false;
                tbOpKeyPath.Text = cbOpKeyPath.Items[(sender as ComboBox).SelectedIndex].ToString();
            }
        }

        /// <summary>
        /// Обработчик изменения типа хранения персонального справочника
        /// </summary>
        private void cbOpCrptPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same switch for profile 1's personal directory; index 0 restores D_op_crpt.
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                tbOpCrptPath.Text = cnfg.D_op_crpt;
                tbOpCrptPath.Visible = true;
                btnOpCrptPath.Visible = true;
            }
            else
            {
                tbOpCrptPath.Visible = false;
                btnOpCrptPath.Visible = false;
                tbOpCrptPath.Text = cbOpCrptPath.Items[(sender as ComboBox).SelectedIndex].ToString();
            }
        }

        /// <summary>
        /// Обработчик изменения типа хранения локального справочника
        /// </summary>
        private void cbOpKeyPath2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Profile 2's local directory; index 0 restores D_op_ca2.
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                tbOpKeyPath2.Text = cnfg.D_op_ca2;
                tbOpKeyPath2.Visible = true;
                btnOpKeyPath2.Visible = true;
            }
            else
            {
                tbOpKeyPath2.Visible = false;
                btnOpKeyPath2.Visible = false;
                tbOpKeyPath2.Text = cbOpKeyPath2.Items[(sender as ComboBox).SelectedIndex].ToString();
            }
        }

        /// <summary>
        /// Обработчик изменения типа хранения персонального справочника
        /// </summary>
        private void cbOpCrptPath2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Profile 2's personal directory; index 0 restores D_op_crpt2.
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                tbOpCrptPath2.Text = cnfg.D_op_crpt2;
                tbOpCrptPath2.Visible = true;
                btnOpCrptPath2.Visible = true;
            }
            else
            {
                tbOpCrptPath2.Visible = false;
                btnOpCrptPath2.Visible = false;
                tbOpCrptPath2.Text = cbOpCrptPath2.Items[(sender as ComboBox).SelectedIndex].ToString();
            }
        }

        /// <summary>
        /// Обработчик изменения типа хранения сетевого справочника
        /// </summary>
        private void cbKeySecPath_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void labelSecretKey_Click(object sender, EventArgs e)
        {

        }


        private void btnOpKeyPath2_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                tbOpKeyPath2.Text = "file://" + fd.FileName;
            }
        }

        private void btnOpCrptPath2_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = false;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                tbOpCrptPath2.Text = "pse://signed/" + fd.FileName;
            }
        }
    }
}
