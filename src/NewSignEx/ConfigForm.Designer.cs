namespace NewSignEx
{
    partial class ConfigForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tcProfile = new System.Windows.Forms.TabControl();
            this.tpProfile1 = new System.Windows.Forms.TabPage();
            this.lblProf1 = new System.Windows.Forms.Label();
            this.tbProf1 = new System.Windows.Forms.TextBox();
            this.SrcTypeGB = new System.Windows.Forms.GroupBox();
            this.labelPathCrypt = new System.Windows.Forms.Label();
            this.labelPathCA = new System.Windows.Forms.Label();
            this.cbOpCrptPath = new System.Windows.Forms.ComboBox();
            this.cbOpKeyPath = new System.Windows.Forms.ComboBox();
            this.PathsGB = new System.Windows.Forms.GroupBox();
            this.btnOpCrptPath = new System.Windows.Forms.Button();
            this.btnOpKeyPath = new System.Windows.Forms.Button();
            this.tbOpCrptPath = new System.Windows.Forms.TextBox();
            this.tbOpKeyPath = new System.Windows.Forms.TextBox();
            this.tpProfile2 = new System.Windows.Forms.TabPage();
            this.lblProf2 = new System.Windows.Forms.Label();
            this.tbProf2 = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelPathCrypt2 = new System.Windows.Forms.Label();
            this.labelPathCA2 = new System.Windows.Forms.Label();
            this.cbOpCrptPath2 = new System.Windows.Forms.ComboBox();
            this.cbOpKeyPath2 = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnOpCrptPath2 = new System.Windows.Forms.Button();
            this.btnOpKeyPath2 = new System.Windows.Forms.Button();
            this.tbOpCrptPath2 = new System.Windows.Forms.TextBox();
            this.tbOpKeyPath2 = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelAttachs = new System.Windows.Forms.Label();
            this.labelSecretKey = new System.Windows.Forms.Label();
            this.cbKeySecPath = new System.Windows.Forms.ComboBox();
            this.labelArjPath = new System.Windows.Forms.Label();
            this.labelKeyPath = new System.Windows.Forms.Label();
            this.cbKeyDev = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnKeySecPath = new System.Windows.Forms.Button();
            this.tbAttPath = new System.Windows.Forms.TextBox();
            this.btnAttPath = new System.Windows.Forms.Button();
            this.tbKeySecPath = new System.Windows.Forms.TextBox();
            this.tbArjPath = new System.Windows.Forms.TextBox();
            this.btnArjPath = new System.Windows.Forms.Button();
            this.btnKeyDev = new System.Windows.Forms.Button();
            this.tbKeyDev = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tcProfile.SuspendLayout();
            this.tpProfile1.SuspendLayout();
            this.SrcTypeGB.SuspendLayout();
            this.PathsGB.SuspendLayout();
            this.tpProfile2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcProfile
            // 
            this.tcProfile.Controls.Add(this.tpProfile1);
            this.tcProfile.Controls.Add(this.tpProfile2);
            this.tcProfile.Location = new System.Drawing.Point(0, 27);
            this.tcProfile.Name = "tcProfile";
            this.tcProfile.SelectedIndex = 0;
            this.tcProfile.Size = new System.Drawing.Size(649, 154);
            this.tcProfile.TabIndex = 13;
            // 
            // tpProfile1
            // 
            this.tpProfile1.Controls.Add(this.lblProf1);
            this.tpProfile1.Controls.Add(this.tbProf1);
            this.tpProfile1.Controls.Add(this.SrcTypeGB);
            this.tpProfile1.Controls.Add(this.PathsGB);
            this.tpProfile1.Location = new System.Drawing.Point(4, 22);
            this.tpProfile1.Name = "tpProfile1";
            this.tpProfile1.Padding = new System.Windows.Forms.Padding(3);
            this.tpProfile1.Size = new System.Drawing.Size(641, 128);
            this.tpProfile1.TabIndex = 0;
            this.tpProfile1.Text = "Профиль 1";
            this.tpProfile1.UseVisualStyleBackColor = true;
            // 
            // lblProf1
            // 
            this.lblProf1.AutoSize = true;
            this.lblProf1.Location = new System.Drawing.Point(17, 13);
            this.lblProf1.Name = "lblProf1";
            this.lblProf1.Size = new System.Drawing.Size(76, 13);
            this.lblProf1.TabIndex = 14;
            this.lblProf1.Text = "Имя профиля";
            // 
            // tbProf1
            // 
            this.tbProf1.Location = new System.Drawing.Point(111, 10);
            this.tbProf1.Name = "tbProf1";
            this.tbProf1.Size = new System.Drawing.Size(267, 20);
            this.tbProf1.TabIndex = 13;
            // 
            // SrcTypeGB
            // 
            this.SrcTypeGB.Controls.Add(this.labelPathCrypt);
            this.SrcTypeGB.Controls.Add(this.labelPathCA);
            this.SrcTypeGB.Controls.Add(this.cbOpCrptPath);
            this.SrcTypeGB.Controls.Add(this.cbOpKeyPath);
            this.SrcTypeGB.Location = new System.Drawing.Point(20, 36);
            this.SrcTypeGB.Name = "SrcTypeGB";
            this.SrcTypeGB.Size = new System.Drawing.Size(366, 82);
            this.SrcTypeGB.TabIndex = 0;
            this.SrcTypeGB.TabStop = false;
            this.SrcTypeGB.Text = "Тип носителя";
            // 
            // labelPathCrypt
            // 
            this.labelPathCrypt.AutoSize = true;
            this.labelPathCrypt.Location = new System.Drawing.Point(11, 49);
            this.labelPathCrypt.Name = "labelPathCrypt";
            this.labelPathCrypt.Size = new System.Drawing.Size(194, 13);
            this.labelPathCrypt.TabIndex = 6;
            this.labelPathCrypt.Text = "Путь до персонального справочника";
            // 
            // labelPathCA
            // 
            this.labelPathCA.AutoSize = true;
            this.labelPathCA.Location = new System.Drawing.Point(29, 22);
            this.labelPathCA.Name = "labelPathCA";
            this.labelPathCA.Size = new System.Drawing.Size(176, 13);
            this.labelPathCA.TabIndex = 5;
            this.labelPathCA.Text = "Путь до локального справочника";
            // 
            // cbOpCrptPath
            // 
            this.cbOpCrptPath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOpCrptPath.FormattingEnabled = true;
            this.cbOpCrptPath.Items.AddRange(new object[] {
            "Файловая система",
            "eToken",
            "ruToken",
            "vdToken"});
            this.cbOpCrptPath.Location = new System.Drawing.Point(213, 46);
            this.cbOpCrptPath.Name = "cbOpCrptPath";
            this.cbOpCrptPath.Size = new System.Drawing.Size(147, 21);
            this.cbOpCrptPath.TabIndex = 2;
            this.cbOpCrptPath.SelectedIndexChanged += new System.EventHandler(this.cbOpCrptPath_SelectedIndexChanged);
            // 
            // cbOpKeyPath
            // 
            this.cbOpKeyPath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOpKeyPath.FormattingEnabled = true;
            this.cbOpKeyPath.Items.AddRange(new object[] {
            "Файловая система",
            "eToken",
            "ruToken",
            "vdToken"});
            this.cbOpKeyPath.Location = new System.Drawing.Point(213, 19);
            this.cbOpKeyPath.Name = "cbOpKeyPath";
            this.cbOpKeyPath.Size = new System.Drawing.Size(147, 21);
            this.cbOpKeyPath.TabIndex = 1;
            this.cbOpKeyPath.SelectedIndexChanged += new System.EventHandler(this.cbOpKeyPath_SelectedIndexChanged);
            // 
            // PathsGB
            // 
            this.PathsGB.Controls.Add(this.btnOpCrptPath);
            this.PathsGB.Controls.Add(this.btnOpKeyPath);
            this.PathsGB.Controls.Add(this.tbOpCrptPath);
            this.PathsGB.Controls.Add(this.tbOpKeyPath);
            this.PathsGB.Location = new System.Drawing.Point(392, 36);
            this.PathsGB.Name = "PathsGB";
            this.PathsGB.Size = new System.Drawing.Size(230, 82);
            this.PathsGB.TabIndex = 1;
            this.PathsGB.TabStop = false;
            this.PathsGB.Text = "Размещение";
            // 
            // btnOpCrptPath
            // 
            this.btnOpCrptPath.Location = new System.Drawing.Point(195, 45);
            this.btnOpCrptPath.Name = "btnOpCrptPath";
            this.btnOpCrptPath.Size = new System.Drawing.Size(23, 23);
            this.btnOpCrptPath.TabIndex = 6;
            this.btnOpCrptPath.Text = ">";
            this.btnOpCrptPath.UseVisualStyleBackColor = true;
            this.btnOpCrptPath.Click += new System.EventHandler(this.btnOpCrptPath_Click);
            // 
            // btnOpKeyPath
            // 
            this.btnOpKeyPath.Location = new System.Drawing.Point(195, 19);
            this.btnOpKeyPath.Name = "btnOpKeyPath";
            this.btnOpKeyPath.Size = new System.Drawing.Size(23, 23);
            this.btnOpKeyPath.TabIndex = 5;
            this.btnOpKeyPath.Text = ">";
            this.btnOpKeyPath.UseVisualStyleBackColor = true;
            this.btnOpKeyPath.Click += new System.EventHandler(this.btnOpKeyPath_Click);
            // 
            // tbOpCrptPath
            // 
            this.tbOpCrptPath.Location = new System.Drawing.Point(6, 45);
            this.tbOpCrptPath.Name = "tbOpCrptPath";
            this.tbOpCrptPath.Size = new System.Drawing.Size(182, 20);
            this.tbOpCrptPath.TabIndex = 2;
            // 
            // tbOpKeyPath
            // 
            this.tbOpKeyPath.Location = new System.Drawing.Point(6, 19);
            this.tbOpKeyPath.Name = "tbOpKeyPath";
            this.tbOpKeyPath.Size = new System.Drawing.Size(182, 20);
            this.tbOpKeyPath.TabIndex = 1;
            // 
            // tpProfile2
            // 
            this.tpProfile2.Controls.Add(this.lblProf2);
            this.tpProfile2.Controls.Add(this.tbProf2);
            this.tpProfile2.Controls.Add(this.groupBox1);
            this.tpProfile2.Controls.Add(this.groupBox2);
            this.tpProfile2.Location = new System.Drawing.Point(4, 22);
            this.tpProfile2.Name = "tpProfile2";
            this.tpProfile2.Padding = new System.Windows.Forms.Padding(3);
            this.tpProfile2.Size = new System.Drawing.Size(641, 128);
            this.tpProfile2.TabIndex = 1;
            this.tpProfile2.Text = "Профиль 2";
            this.tpProfile2.UseVisualStyleBackColor = true;
            // 
            // lblProf2
            // 
            this.lblProf2.AutoSize = true;
            this.lblProf2.Location = new System.Drawing.Point(17, 13);
            this.lblProf2.Name = "lblProf2";
            this.lblProf2.Size = new System.Drawing.Size(76, 13);
            this.lblProf2.TabIndex = 24;
            this.lblProf2.Text = "Имя профиля";
            // 
            // tbProf2
            // 
            this.tbProf2.Location = new System.Drawing.Point(111, 10);
            this.tbProf2.Name = "tbProf2";
            this.tbProf2.Size = new System.Drawing.Size(267, 20);
            this.tbProf2.TabIndex = 23;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelPathCrypt2);
            this.groupBox1.Controls.Add(this.labelPathCA2);
            this.groupBox1.Controls.Add(this.cbOpCrptPath2);
            this.groupBox1.Controls.Add(this.cbOpKeyPath2);
            this.groupBox1.Location = new System.Drawing.Point(20, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(366, 82);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Тип носителя";
            // 
            // labelPathCrypt2
            // 
            this.labelPathCrypt2.AutoSize = true;
            this.labelPathCrypt2.Location = new System.Drawing.Point(11, 49);
            this.labelPathCrypt2.Name = "labelPathCrypt2";
            this.labelPathCrypt2.Size = new System.Drawing.Size(194, 13);
            this.labelPathCrypt2.TabIndex = 6;
            this.labelPathCrypt2.Text = "Путь до персонального справочника";
            // 
            // labelPathCA2
            // 
            this.labelPathCA2.AutoSize = true;
            this.labelPathCA2.Location = new System.Drawing.Point(29, 22);
            this.labelPathCA2.Name = "labelPathCA2";
            this.labelPathCA2.Size = new System.Drawing.Size(176, 13);
            this.labelPathCA2.TabIndex = 5;
            this.labelPathCA2.Text = "Путь до локального справочника";
            // 
            // cbOpCrptPath2
            // 
            this.cbOpCrptPath2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOpCrptPath2.FormattingEnabled = true;
            this.cbOpCrptPath2.Items.AddRange(new object[] {
            "Файловая система",
            "eToken",
            "ruToken",
            "vdToken"});
            this.cbOpCrptPath2.Location = new System.Drawing.Point(213, 46);
            this.cbOpCrptPath2.Name = "cbOpCrptPath2";
            this.cbOpCrptPath2.Size = new System.Drawing.Size(147, 21);
            this.cbOpCrptPath2.TabIndex = 2;
            this.cbOpCrptPath2.SelectedIndexChanged += new System.EventHandler(this.cbOpCrptPath2_SelectedIndexChanged);
            // 
            // cbOpKeyPath2
            // 
            this.cbOpKeyPath2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOpKeyPath2.FormattingEnabled = true;
            this.cbOpKeyPath2.Items.AddRange(new object[] {
            "Файловая система",
            "eToken",
            "ruToken",
            "vdToken"});
            this.cbOpKeyPath2.Location = new System.Drawing.Point(213, 19);
            this.cbOpKeyPath2.Name = "cbOpKeyPath2";
            this.cbOpKeyPath2.Size = new System.Drawing.Size(147, 21);
            this.cbOpKeyPath2.TabIndex = 1;
            this.cbOpKeyPath2.SelectedIndexChanged += new System.EventHandler(this.cbOpKeyPath2_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnOpCrptPath2);
            this.groupBox2.Controls.Add(this.btnOpKeyPath2);
            this.groupBox2.Controls.Add(this.tbOpCrptPath2);
            this.groupBox2.Controls.Add(this.tbOpKeyPath2);
            this.groupBox2.Location = new System.Drawing.Point(392, 36);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(230, 82);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Размещение";
            // 
            // btnOpCrptPath2
            // 
            this.btnOpCrptPath2.Location = new System.Drawing.Point(195, 45);
            this.btnOpCrptPath2.Name = "btnOpCrptPath2";
            this.btnOpCrptPath2.Size = new System.Drawing.Size(23, 23);
            this.btnOpCrptPath2.TabIndex = 6;
            this.btnOpCrptPath2.Text = ">";
            this.btnOpCrptPath2.UseVisualStyleBackColor = true;
            this.btnOpCrptPath2.Click += new System.EventHandler(this.btnOpCrptPath2_Click);
            // 
            // btnOpKeyPath2
            // 
            this.btnOpKeyPath2.Location = new System.Drawing.Point(195, 19);
            this.btnOpKeyPath2.Name = "btnOpKeyPath2";
            this.btnOpKeyPath2.Size = new System.Drawing.Size(23, 23);
            this.btnOpKeyPath2.TabIndex = 5;
            this.btnOpKeyPath2.Text = ">";
            this.btnOpKeyPath2.UseVisualStyleBackColor = true;
            this.btnOpKeyPath2.Click += new System.EventHandler(this.btnOpKeyPath2_Click);
            // 
            // tbOpCrptPath2
            // 
            this.tbOpCrptPath2.Location = new System.Drawing.Point(6, 45);
            this.tbOpCrptPath2.Name = "tbOpCrptPath2";
            this.tbOpCrptPath2.Size = new System.Drawing.Size(182, 20);
            this.tbOpCrptPath2.TabIndex = 2;
            // 
            // tbOpKeyPath2
            // 
            this.tbOpKeyPath2.Location = new System.Drawing.Point(6, 19);
            this.tbOpKeyPath2.Name = "tbOpKeyPath2";
            this.tbOpKeyPath2.Size = new System.Drawing.Size(182, 20);
            this.tbOpKeyPath2.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(210, 304);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(113, 23);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "Продолжить";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExit.Location = new System.Drawing.Point(329, 304);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(113, 23);
            this.buttonExit.TabIndex = 12;
            this.buttonExit.Text = "Выход";
            this.buttonExit.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labelAttachs);
            this.groupBox3.Controls.Add(this.labelSecretKey);
            this.groupBox3.Controls.Add(this.cbKeySecPath);
            this.groupBox3.Controls.Add(this.labelArjPath);
            this.groupBox3.Controls.Add(this.labelKeyPath);
            this.groupBox3.Controls.Add(this.cbKeyDev);
            this.groupBox3.Location = new System.Drawing.Point(24, 183);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(366, 115);
            this.groupBox3.TabIndex = 20;
            this.groupBox3.TabStop = false;
            // 
            // labelAttachs
            // 
            this.labelAttachs.AutoSize = true;
            this.labelAttachs.Location = new System.Drawing.Point(259, 92);
            this.labelAttachs.Name = "labelAttachs";
            this.labelAttachs.Size = new System.Drawing.Size(101, 13);
            this.labelAttachs.TabIndex = 28;
            this.labelAttachs.Text = "Путь до лог-файла";
            // 
            // labelSecretKey
            // 
            this.labelSecretKey.AutoSize = true;
            this.labelSecretKey.Location = new System.Drawing.Point(197, 66);
            this.labelSecretKey.Name = "labelSecretKey";
            this.labelSecretKey.Size = new System.Drawing.Size(163, 13);
            this.labelSecretKey.TabIndex = 25;
            this.labelSecretKey.Text = "Путь до сетевого справочника";
            // 
            // cbKeySecPath
            // 
            this.cbKeySecPath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeySecPath.FormattingEnabled = true;
            this.cbKeySecPath.Items.AddRange(new object[] {
            "Файловая система",
            "eToken",
            "ruToken"});
            this.cbKeySecPath.Location = new System.Drawing.Point(44, 62);
            this.cbKeySecPath.Name = "cbKeySecPath";
            this.cbKeySecPath.Size = new System.Drawing.Size(147, 21);
            this.cbKeySecPath.TabIndex = 24;
            this.cbKeySecPath.Visible = false;
            // 
            // labelArjPath
            // 
            this.labelArjPath.AutoSize = true;
            this.labelArjPath.Location = new System.Drawing.Point(52, 40);
            this.labelArjPath.Name = "labelArjPath";
            this.labelArjPath.Size = new System.Drawing.Size(309, 13);
            this.labelArjPath.TabIndex = 23;
            this.labelArjPath.Text = "Путь к программе Arj.exe. Должен быть указан и сам файл";
            // 
            // labelKeyPath
            // 
            this.labelKeyPath.AutoSize = true;
            this.labelKeyPath.Location = new System.Drawing.Point(52, 16);
            this.labelKeyPath.Name = "labelKeyPath";
            this.labelKeyPath.Size = new System.Drawing.Size(153, 13);
            this.labelKeyPath.TabIndex = 22;
            this.labelKeyPath.Text = "Путь до ключевого носителя";
            // 
            // cbKeyDev
            // 
            this.cbKeyDev.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeyDev.FormattingEnabled = true;
            this.cbKeyDev.Items.AddRange(new object[] {
            "Отчуждаемый носитель",
            "eToken",
            "ruToken",
            "vdToken"});
            this.cbKeyDev.Location = new System.Drawing.Point(213, 11);
            this.cbKeyDev.Name = "cbKeyDev";
            this.cbKeyDev.Size = new System.Drawing.Size(147, 21);
            this.cbKeyDev.TabIndex = 21;
            this.cbKeyDev.SelectedIndexChanged += new System.EventHandler(this.cbKeyDev_SelectedIndexChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnKeySecPath);
            this.groupBox4.Controls.Add(this.tbAttPath);
            this.groupBox4.Controls.Add(this.btnAttPath);
            this.groupBox4.Controls.Add(this.tbKeySecPath);
            this.groupBox4.Controls.Add(this.tbArjPath);
            this.groupBox4.Controls.Add(this.btnArjPath);
            this.groupBox4.Controls.Add(this.btnKeyDev);
            this.groupBox4.Controls.Add(this.tbKeyDev);
            this.groupBox4.Location = new System.Drawing.Point(396, 183);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(230, 115);
            this.groupBox4.TabIndex = 21;
            this.groupBox4.TabStop = false;
            // 
            // btnKeySecPath
            // 
            this.btnKeySecPath.Location = new System.Drawing.Point(195, 63);
            this.btnKeySecPath.Name = "btnKeySecPath";
            this.btnKeySecPath.Size = new System.Drawing.Size(23, 23);
            this.btnKeySecPath.TabIndex = 25;
            this.btnKeySecPath.Text = ">";
            this.btnKeySecPath.UseVisualStyleBackColor = true;
            this.btnKeySecPath.Visible = false;
            // 
            // tbAttPath
            // 
            this.tbAttPath.Location = new System.Drawing.Point(6, 89);
            this.tbAttPath.Name = "tbAttPath";
            this.tbAttPath.Size = new System.Drawing.Size(182, 20);
            this.tbAttPath.TabIndex = 26;
            // 
            // btnAttPath
            // 
            this.btnAttPath.Location = new System.Drawing.Point(195, 89);
            this.btnAttPath.Name = "btnAttPath";
            this.btnAttPath.Size = new System.Drawing.Size(23, 23);
            this.btnAttPath.TabIndex = 27;
            this.btnAttPath.Text = ">";
            this.btnAttPath.UseVisualStyleBackColor = true;
            this.btnAttPath.Click += new System.EventHandler(this.btnAttPath_Click);
            // 
            // tbKeySecPath
            // 
            this.tbKeySecPath.Location = new System.Drawing.Point(6, 63);
            this.tbKeySecPath.Name = "tbKeySecPath";
            this.tbKeySecPath.Size = new System.Drawing.Size(182, 20);
            this.tbKeySecPath.TabIndex = 24;
            // 
            // tbArjPath
            // 
            this.tbArjPath.Location = new System.Drawing.Point(6, 37);
            this.tbArjPath.Name = "tbArjPath";
            this.tbArjPath.Size = new System.Drawing.Size(182, 20);
            this.tbArjPath.TabIndex = 22;
            // 
            // btnArjPath
            // 
            this.btnArjPath.Location = new System.Drawing.Point(195, 37);
            this.btnArjPath.Name = "btnArjPath";
            this.btnArjPath.Size = new System.Drawing.Size(23, 23);
            this.btnArjPath.TabIndex = 23;
            this.btnArjPath.Text = ">";
            this.btnArjPath.UseVisualStyleBackColor = true;
            this.btnArjPath.Click += new System.EventHandler(this.btnArjPath_Click);
            // 
            // btnKeyDev
            // 
            this.btnKeyDev.Location = new System.Drawing.Point(195, 11);
            this.btnKeyDev.Name = "btnKeyDev";
            this.btnKeyDev.Size = new System.Drawing.Size(23, 23);
            this.btnKeyDev.TabIndex = 21;
            this.btnKeyDev.Text = ">";
            this.btnKeyDev.UseVisualStyleBackColor = true;
            this.btnKeyDev.Click += new System.EventHandler(this.btnKeyDev_Click);
            // 
            // tbKeyDev
            // 
            this.tbKeyDev.Location = new System.Drawing.Point(6, 11);
            this.tbKeyDev.Name = "tbKeyDev";
            this.tbKeyDev.Size = new System.Drawing.Size(182, 20);
            this.tbKeyDev.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 22;
            this.label1.Text = "Активный профиль";
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonExit;
            this.ClientSize = new System.Drawing.Size(648, 333);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.tcProfile);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ConfigForm";
            this.Text = "Опции";
            this.tcProfile.ResumeLayout(false);
            this.tpProfile1.ResumeLayout(false);
            this.tpProfile1.PerformLayout();
            this.SrcTypeGB.ResumeLayout(false);
            this.SrcTypeGB.PerformLayout();
            this.PathsGB.ResumeLayout(false);
            this.PathsGB.PerformLayout();
            this.tpProfile2.ResumeLayout(false);
            this.tpProfile2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TabControl tcProfile;
        private System.Windows.Forms.TabPage tpProfile1;
        private System.Windows.Forms.Label lblProf1;
        private System.Windows.Forms.TextBox tbProf1;
        private System.Windows.Forms.GroupBox SrcTypeGB;
        private System.Windows.Forms.Label labelPathCrypt;
        private System.Windows.Forms.Label labelPathCA;
        private System.Windows.Forms.ComboBox cbOpCrptPath;
        private System.Windows.Forms.ComboBox cbOpKeyPath;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.GroupBox PathsGB;
        private System.Windows.Forms.Button btnOpCrptPath;
        private System.Windows.Forms.Button btnOpKeyPath;
        private System.Windows.Forms.TextBox tbOpCrptPath;
        private System.Windows.Forms.TextBox tbOpKeyPath;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TabPage tpProfile2;
        private System.Windows.Forms.Label lblProf2;
        private System.Windows.Forms.TextBox tbProf2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelPathCrypt2;
        private System.Windows.Forms.Label labelPathCA2;
        private System.Windows.Forms.ComboBox cbOpCrptPath2;
        private System.Windows.Forms.ComboBox cbOpKeyPath2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnOpCrptPath2;
        private System.Windows.Forms.Button btnOpKeyPath2;
        private System.Windows.Forms.TextBox tbOpCrptPath2;
        private System.Windows.Forms.TextBox tbOpKeyPath2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label labelSecretKey;
        private System.Windows.Forms.ComboBox cbKeySecPath;
        private System.Windows.Forms.Label labelArjPath;
        private System.Windows.Forms.Label labelKeyPath;
        private System.Windows.Forms.ComboBox cbKeyDev;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnKeySecPath;
        private System.Windows.Forms.TextBox tbKeySecPath;
        private System.Windows.Forms.TextBox tbArjPath;
        private System.Windows.Forms.Button btnArjPath;
        private System.Windows.Forms.Button btnKeyDev;
        private System.Windows.Forms.TextBox tbKeyDev;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelAttachs;
        private System.Windows.Forms.TextBox tbAttPath;
        private System.Windows.Forms.Button btnAttPath;
    }
}
