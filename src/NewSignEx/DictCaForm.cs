using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SgntrClass2020;
using SKZI;

namespace NewSignEx
{
    /// <summary>
    /// Справочник сертификатов активного профиля. Выбранные сертификаты добавляются в список
    /// получателей шифрования MForm.meth.certs.
    /// </summary>
    public partial class DictCaForm : Form
    {
        /// <summary>
        /// Окно, вышестоящее в приложении
        /// </summary>
        private MainForm MForm;

        /// <summary>
        /// Объект подписи, открытый для чтения справочника
        /// </summary>
        private ClsSignatureNew sgntr;

        public DictCaForm(MainForm MF)
        {
            MForm = MF;
            InitializeComponent();
        }

        /// <summary>
        /// Открывает справочники активного профиля так же, как DoWorks, и показывает их сертификаты
        /// </summary>
        private void DictCaForm_Load(object sender, EventArgs e)
        {
            Config cnfg = MForm.cnfg;
            List<CCertificate> lstCerts = new List<CCertificate>();
            CCertificates certs = new CCertificates();
            try
            {
                sgntr = new ClsSignatureNew(cnfg.LocalDict, cnfg.PersonDict, cnfg.Ldap, cnfg.Pincode, false);
                sgntr.Init();
                sgntr.GetCertList(lstCerts);
            }
            catch (ScExceptions ex)
            {
                MessageBox.Show("Возникла ошибка.\r\nКод :" + ((int)ex.errcode).ToString() + "(" + ex.Message + ")", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            lstCerts.ForEach(certs.Add);
            dgvCerts.DataSource = certs;
        }

        /// <summary>
        /// Обработчик кнопки выбора получателей
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (MForm.meth.certs == null)
                MForm.meth.certs = new List<CCertificate>();
            foreach (DataGridViewRow row in dgvCerts.SelectedRows)
            {
                MForm.meth.certs.Add((CCertificate)row.DataBoundItem);
            }
            Close();
        }

        private void DictCaForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (sgntr != null)
                sgntr.Uninit();
        }
    }
}
