/*
 * Runs one command-line file operation. StartProcess turns the switch text into an action, a file
 * list and settings, checks them and opens the signature provider, then applies the action to each
 * file in turn and folds the per-file errors into one return code. The call order is GetCommand
 * for each switch, then CheckCommands, CreateProcFileList, an optional recipient warning, and
 * DoCommand for each file. DoCommand writes results to a temporary file beside the source and
 * moves it over the source through FileReplacer; gzip helpers and an external archiver handle
 * compression and archives. The fields hold the shared state: Action, the file lists, certs,
 * sgntr, cnfg and the chosen text encoding.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using SgntrClass;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SKZI;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace NewSignEx
{
    public class ConsoleMet
    {
        #region vars and props
        /// <summary>
        /// Set only by CreateOrClearTMP; it holds the working folder that archive operations
        /// extract into and pack from.
        /// </summary>
        private string tmppath;
        public string Tmppath {get{return tmppath;}}
        /// <summary>
        /// Recipient certificates that CheckCommands picks for the encrypting actions; every
        /// encryption in DoCommand uses the whole list, and AbortOperation inspects it.
        /// </summary>
        public List<CCertificate> certs;
        /// <summary>
        /// Created and initialised in CheckCommands for every action except COMPRESS and DECOMP,
        /// and released by Uninit in StartProcess's finally block.
        /// </summary>
        public SgntrClass2020.ClsSignatureNew sgntr;
        /// <summary>
        /// Windows-1251 by default. StartProcess changes it for -uUTF8 or -u866 before any switch
        /// is parsed, so the log opened by -o and the task list read by -l use the chosen encoding
        /// whatever the switch order.
        /// </summary>
        private Encoding eCodePage = Encoding.GetEncoding(1251);
        static Mutex mut = new Mutex();
        /// <summary>
        /// Path of the detached signature file from -k; for CHECK_ATT, CheckCommands defaults it to
        /// the source name plus ".s".
        /// </summary>
        public string file_ca;
        /// <summary>
        /// Each -f or -l replaces this list with a new one, so only the last of those switches
        /// takes effect.
        /// </summary>
        public List<FileInfo> Files_src;
        public List<ProcFile> Files_Proc;
        /// <summary>
        /// Backing field for Action; GetCommand writes it directly for -j and -i, with the same
        /// effect as the property.
        /// </summary>
        private ACTS action;
        public ACTS Action { get { return action; } set { action = value; } }
        /// <summary>
        /// Holds the joined switches with a leading space, so every switch appears as " -x"; the
        /// Contains checks in StartProcess rely on that space. StartProcess sets it to null once
        /// the regex has matched.
        /// </summary>
        private string args;
        public Config cnfg;
        /// <summary>
        /// True by default; -b0 sets it to false, and then errors only go to the return code and
        /// the log.
        /// </summary>
        public bool err_wnd = true;
        private List<Task> TaskList = new List<Task>();

        #endregion

        //Конструктор
        public ConsoleMet(string[] args)
        {
            // For example, {"-e", "-fa.txt"} becomes " -e -fa.txt".
            this.args = " " + String.Join(" ",args);
        }

        /// <summary>
        /// Leaves args unset; StartProcess reads args, and only the string[] constructor sets it.
        /// </summary>
        public ConsoleMet()
        {
            
        }

        #region Работа с файлами
        /// <summary>
        /// Inflates a gzip file into FileOut. The whole input is read into memory and then
        /// decompressed in 1024-byte chunks. On any failure the partial output is deleted and
        /// ScExceptions with ERROR_DECOMP is raised. Input that is not gzip fails here, so
        /// DecompressData checks the header before it calls this method.
        /// </summary>
        private void DecompressFile2(string FileIn, string FileOut)
        {
            try
            {
                byte[] buffer = File.ReadAllBytes(FileIn);
                using (Stream output = File.Create(FileOut))
                {
                    using (Stream sI = new MemoryStream(buffer))
                    using (GZipStream sp = new GZipStream(sI, CompressionMode.Decompress, false))
                    {
                        byte[] bDecompress = new byte[1024];
                        int nBytes;
                        // Read returns 0 at the end of the decompressed data, which ends the loop;
                        // a short read only writes the bytes it got.
                        while ((nBytes = sp.Read(bDecompress, 0, bDecompress.Length)) > 0)
                        {
                            output.Write(bDecompress, 0, nBytes);
                        }
                    }
                    output.Flush();                         
                }
            }
            catch (Exception x)
            {
                // The partial output is removed so that no truncated result is left beside the
                // source.
                File.Delete(FileOut);
                throw new ScExceptions(Err.ERROR_DECOMP, "Ошибка распаковки файла \r\n" + x.Message);
            }
        }

        /// <summary>
        /// Gzips the whole of FileIn into FileOut. FileMode.CreateNew throws if FileOut already
        /// exists, and that error is reported as ERROR_DECOMP. For that reason DoCommand's chains
        /// move the previous output away with FileReplacer before they call this method.
        /// </summary>
        private void Compress2(string FileIn, string FileOut)
        {
            try
            {
                byte[] buffer = File.ReadAllBytes(FileIn);
                using (FileStream outFile = new FileStream(FileOut, FileMode.CreateNew)                    
                    )
                using (GZipStream Compress = new GZipStream(outFile, CompressionMode.Compress, false)                        
                        )
                {
                    Compress.Write(buffer, 0, buffer.Length);
                    Compress.Flush();                    
                }
            }
            catch (Exception x)
            {
                throw new ScExceptions(Err.ERROR_DECOMP, "Ошибка сжатия файла. " + x.Message);
            }
        }

        /// <summary>
        /// Writes aFileOut as either the inflated content of aFileIn or an exact copy of it. DCRPT
        /// uses this so that decrypted payloads come out in plain form whether or not they were
        /// compressed before encryption. File.Copy fails if aFileOut already exists.
        /// </summary>
        private void DecompressData(string aFileIn, string aFileOut)
        {
            try
            {
                if (!File.Exists(aFileIn))
                    throw new ScExceptions(Err.ERROR_NO_FILE, "Файл не найден");


                //  BinaryReader проверки заголовка GZip файла
                byte[] gzip_header = null;

                // Only the first two bytes are read. An empty or one-byte file gives a shorter
                // array, the index check then throws, and the general catch reports ERROR_DECOMP.
                using (FileStream FileStream = new FileStream(aFileIn, FileMode.Open, FileAccess.Read))
                using (BinaryReader br = new BinaryReader(FileStream))
                    gzip_header = br.ReadBytes(2);


                // 31 and 139 are the gzip magic bytes 0x1F 0x8B.
                if (gzip_header != null && (gzip_header[0] == 31 && gzip_header[1] == 139))
                    DecompressFile2(aFileIn, aFileOut);     // распаковка     
                else
                    File.Copy(aFileIn, aFileOut);           // иначе просто копирует файл
            }
            catch (ScExceptions ex)
            {
                // ScExceptions are passed on as they are, so the not-found code reaches the caller
                // instead of being reported as ERROR_DECOMP.
                throw ex;
            }
            catch (Exception x)
            {
                throw new ScExceptions(Err.ERROR_DECOMP, x.Message);
            }
        }
        #endregion

        //Проверка правильности команд и получение параметров для сжатия
        public int StartProcess()
        {
            // Stays 0 when every file succeeds; the help path and a declined recipient warning
            // also return 0.
            int retCode = 0;
            // Help is checked first. When help is shown, no other switch is processed and no file
            // is touched.
            if (args.Contains(" -h") || args.Contains(" -?"))
            {
                System.Windows.Forms.MessageBox.Show(
@"-m - адрес Crypt. Установить КА и зашифровать на ГУ БАНКА РОССИИ по ЦФО
-z - адрес Transfer. Установить КА и зашифровать на ГУ БАНКА РОССИИ по ЦФО
-s - установить КА
-c - проверить КА
-t - установить КА, сохранив КА в отдельном файле
-p - проверить КА, сохранённый в отдельном файле
   -k - имя файла (может отсутствовать), в котором хранится КА
-e - зашифровать
-d - расшифровать
-aXXXX - абонент, на которого шифровать, где ХХХХ псевдоним организации(o=) получателя из справочника (по умолчанию ""l.45.1""),
  либо полное наименование сертификата. Для шифрования на нескольких абонентов указать получателей через "";""
-r - убрать КА
-y - сжать файл
-j - зашифровать файл с предварительным сжатием
-x - распаковать файл
-i - получить серийные номера сертификатов, на которые выполнено шифрование
-fПутьИмяФайла - путь и имя файла. В имени файла допустим шаблон. В случае использования в имени символа ""-""
  путь обрамлять одинарными кавычками ""'""
-lПутьИмяФайла - имя файла-задания со списком файлов. Каждый файл с новой строки.
  В имени файла допустим шаблон
-uКод - кодировка для файлов заданий и лога ( по умолчанию 1251).
  1251 - Windows-1251
	866  - CP-866
	UTF8 - UTF-8
-oПутьИмяФайла - путь и имя LOG-файла
-b1/0 - окно сообщения при ошибках.
  1 - будет появляться (по умолчанию)
  0 - не будет появляться
-gПуть - Путь до ключевого носителя, например b:\
-vПуть - Путь до персонального справочника сертификатов, например pse://signed/c:\local.pse
-wПуть - Путь до локального справочника сертификатов, например file://c:\local.gdbm
-qXXXX - ПИН-код ключевого носителя типа смарт-карта
-?(-h) - помощь"
                , "Параметры комадной строки");
            }
            else
            {
                // These switches are read from the raw text before the regex runs, because the
                // encoding must be known before GetCommand opens the log or reads a task list. The
                // "u" case in GetCommand only validates the value.
                if (args.Contains(" -b0")) err_wnd = false;
                if (args.Contains(" -uUTF8")) eCodePage = Encoding.GetEncoding("utf-8");
                if (args.Contains(" -u866")) eCodePage = Encoding.GetEncoding(866);
                // Settings loaded here are overwritten by any switch that GetCommand processes
                // afterwards.
                cnfg = new Config(true); //Получение параметров из реестра. Приоритет отдается параметрам из командной строки.
                // The first alternative takes a dash, one word character not followed by a quote,
                // and everything up to the next dash. The second takes a dash, a letter and a
                // quoted value, and dashes may appear inside the quotes. For example, " -e
                // -f'C:\a-b\x.txt'" gives ("e","") and ("f","C:\a-b\x.txt"), while an unquoted
                // -fC:\a-b.txt splits into ("f","C:\a") and ("b",".txt").
                Regex regex = new Regex(@"(-(\w)(?!')([^-]*))|(-(\w)(?=')'([^']*))");
                MatchCollection mtchs = regex.Matches(args);
                args = null; // Для очистки памяти
                try
                {
                    //Разбор параметров командной строки
                    foreach (Match m in mtchs)
                    {
                        // A non-empty group 1 means the unquoted form matched, so the letter and
                        // value are in groups 2 and 3; otherwise they are in groups 5 and 6.
                        if (!String.IsNullOrEmpty(m.Groups[1].Value))
                            GetCommand(m.Groups[2].Value, m.Groups[3].Value.Trim());
                        else
                            GetCommand(m.Groups[5].Value, m.Groups[6].Value.Trim());
                    }
                    // Runs only after every switch is parsed, because the checks need the final
                    // action, file list, abonents and key settings.
                    CheckCommands();
                    CreateProcFileList();
                    // The user can cancel only the three actions that send files to the bank
                    // recipient. A cancelled run returns 0, and the finally block still releases
                    // the provider.
                    if ((Action == ACTS.TO_TRANS || Action == ACTS.CRYPT_MGTU || Action == ACTS.TO_CRYPT) && AbortOperation())
                        return 0;
                    foreach (ProcFile item in Files_Proc)
                    {
                        #region SYNCHRO LOGIC

                        // DoCommand stores its errors in the item rather than throwing them, so
                        // one failed file does not stop the rest.
                        DoCommand(item); //Выполнение операции над файлом

                        #region Обработка ошибок, обработка сообщения для логов
                        if (cnfg.log != null)
                        { 
                            cnfg.log.Write(item.ErrCode, "Файл " + item.file.FullName + " " + item.result + item.resultLog, true);
                        }

                        // With one file, the result is that file's ErrCode, or -1 when it is
                        // marked IsError with code 0. With several files, any failure sets
                        // ERROR_ERROR_EXISTS, and this guard keeps later successes from resetting
                        // it. For example, with three files where the second fails with code 5,
                        // retCode goes 0, then 5, then ERROR_ERROR_EXISTS, and stays there after
                        // the third file.
                        if (retCode != (int)Err.ERROR_ERROR_EXISTS) retCode = item.ErrCode;
                        if (item.ErrCode != 0 && Files_Proc.Count > 1) retCode = (int)Err.ERROR_ERROR_EXISTS;
                        if (item.ErrCode != 0 && Files_Proc.Count == 1) retCode = item.ErrCode;
                        if (item.IsError && Files_Proc.Count == 1 && item.ErrCode == 0) retCode = -1;
                        #endregion

                        #endregion
                    }
                }
                catch (ScExceptions x)
                {
                    // Errors raised while parsing, checking or setting up end the whole run: a
                    // message box when err_wnd is set, a log line when a log exists, and the error
                    // code as the return value.
                    if (err_wnd) MessageBox.Show(x.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (cnfg.log != null) cnfg.log.Write((int)x.errcode, x.Message, true);
                    retCode = (int)x.errcode;
                }
                catch (SignatureException x)
                {
                    if (err_wnd) MessageBox.Show(x.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (cnfg.log != null) cnfg.log.Write(x.ErrCode, x.Message, true);
                    retCode = x.ErrCode;
                }
                catch (Exception e)
                {
                    // Other exception types are raised again with the stack trace placed in the
                    // message text.
                    throw new Exception(e.StackTrace + "\r\n" + e.Message);
                }
                finally
                {
                    // Runs on every exit from the try block, including the early return for a
                    // cancelled operation.
                    if (sgntr != null) sgntr.Uninit();
                }
            }
            return retCode;
        }

        //Проверка списка файлов для выполнения операции
        public void CreateProcFileList()
        {
            // Wraps each source file. The -k signature path is attached only when there is exactly
            // one file and the action is CHECK_ATT or SET_ATT.
            Files_Proc = new List<ProcFile>();
            foreach (FileInfo item in Files_src)
                Files_Proc.Add(new ProcFile(item));
            if (Files_Proc.Count == 1)
                if (Action == ACTS.CHECK_ATT || Action == ACTS.SET_ATT)
                {
                    if (!String.IsNullOrEmpty(file_ca))
                        Files_Proc[0].file_ca = file_ca;
                }
        }
        #region Выбор типа операции
        /// <summary>
        /// Runs the current action on one file. Results are written to "&lt;name&gt;.temp" and, when
        /// the action succeeds, moved over the source, so the original is replaced in place; on an
        /// error the source stays as it was. Errors are stored in the ProcFile rather than thrown,
        /// so the remaining files are still processed.
        /// </summary>
        public void DoCommand(ProcFile pfile)
        {
            // Only ErrCode is reset here; the catch blocks below set IsError.
            pfile.ErrCode = 0;
            // A chain keeps each step's result in "<name>.temp2" for the next step, so the source
            // is replaced only by the last step's result.
            string fileOut = pfile.file.FullName + ".temp";
            try
            {
                switch (Action)
                {
                    case ACTS.SET_CA:
                        // The signed result goes to fileOut, and the FileReplacer call after the
                        // switch puts it in place of the source.
                        sgntr.signFile(pfile.file.FullName, fileOut);
                        pfile.result = "КА установлен";
                        break;
                    case ACTS.DEL_CA:
                        // The true flag makes the call write the file to fileOut, and the result
                        // then replaces the source. The out values identify the signature that was
                        // found so it can be logged.
                        sgntr.xCheckFileCA(pfile.file.FullName, fileOut, true, out pfile.NameKAID, out pfile.sign_owner, out pfile.CaDate);
                        pfile.result = "КА удалён";
                        // The detail text is built only in command-line mode or when a log is
                        // open.
                        if ((cnfg.isCMD) || (cnfg.log != null))
                            pfile.resultLog = "\tИД КА:"+pfile.NameKAID + "\tОписание КА:"+pfile.sign_owner;
                        break;
                    case ACTS.CHECK_CA:
                        // Checking writes no output, so no ".temp" file exists and the file is
                        // left as it is.
                        sgntr.CheckFileCA(pfile.file.FullName, false, out pfile.NameKAID, out pfile.sign_owner, out pfile.CaDate);
                        pfile.result = "КА верен";
                        if ((cnfg.isCMD) || (cnfg.log != null))
                            pfile.resultLog = "\tИД КА:" + pfile.NameKAID + "\tОписание КА:"+pfile.sign_owner;
                        break;
                    case ACTS.CHECK_ATT:
                        // Works on the bytes held in ProcFile. No fileOut is created, so the final
                        // FileReplacer does nothing and the source is left as it is.
                        sgntr.CheckMemSignSeparate(pfile.bFile, pfile.bCA, out pfile.NameKAID, out pfile.sign_owner, out pfile.CaDate);
                        pfile.result = "КА верен";
                        if ((cnfg.isCMD) || (cnfg.log != null))
                            pfile.resultLog = "\tИД КА:" + pfile.NameKAID + "\tОписание КА:" + pfile.sign_owner;
                        break;
                    case ACTS.CRYPT: 
                    case ACTS.CRYPT_MGTU: 
                    case ACTS.CRYPT_FSFM:
                        // All three actions encrypt to every certificate in certs; they differ
                        // only in how CheckCommands and StartProcess treat them.
                        sgntr.EncryptFile(pfile.file.FullName, fileOut, certs);
                        pfile.result = "Зашифрован";
                        if ((cnfg.isCMD) || (cnfg.log != null))
                        {
                            // Adds one line per recipient with its subject, key id and serial
                            // number.
                            pfile.resultLog =
                                " на абонента(ов):\r\n" + String.Join("\r\n", (from c in certs select c.Certificate + "\tИД Ключа:" + c.KeyId + "\tSN :" + c.SerialNum));
                        }
                        break;
                    case ACTS.CRYPT_COMPRESS:
                        Compress2(pfile.file.FullName, fileOut);
                        // Moves the compressed result to ".temp2" so that EncryptFile can write a
                        // fresh ".temp".
                        FileReplacer(fileOut, fileOut + "2");
                        sgntr.EncryptFile(fileOut + "2", fileOut, certs);
                        pfile.result = "Сжат и зашифрован";
                        if ((cnfg.isCMD) || (cnfg.log != null))
                            pfile.resultLog =
                                " на абонента(ов):\r\n" + String.Join("\r\n", (from c in certs select c.Certificate + "\tИД Ключа:" + c.KeyId + "\tSN :" + c.SerialNum));  
                        break;
                    case ACTS.DCRPT:
                        // Decrypted output is moved to ".temp2" and then inflated or copied back
                        // into ".temp", so both compressed and plain payloads end up readable.
                        sgntr.DecryptFile(pfile.file.FullName, fileOut);
                        FileReplacer(fileOut, fileOut + "2");
                        // DecompressData returns in fileOut, which is then moved over the source.
                        DecompressData(fileOut + "2", fileOut);
                        pfile.result = "Расшифрован";
                        break;
                    case ACTS.SET_ATT:
                        byte[] bCA;
                        // The detached signature stays in pfile.bCA; no fileOut is written, so the
                        // source file is left unchanged.
                        sgntr.SignMemSeparate(pfile.bFile, out bCA, "");
                        pfile.bCA = bCA;
                        pfile.result = "КА установлен";
                        break;
                    case ACTS.TO_CRYPT:
                        // The order is sign, compress, encrypt, and the signature covers the plain
                        // content; each step reads the previous step's output.
                        sgntr.signFile(pfile.file.FullName, fileOut);
                        FileReplacer(fileOut, fileOut + "2");
                        Compress2(fileOut + "2", fileOut);
                        FileReplacer(fileOut, fileOut + "2");
                        sgntr.EncryptFile(fileOut + "2", fileOut, certs);
                        pfile.result = "КА установлен, сжат и зашифрован";
                        if ((cnfg.isCMD) || (cnfg.log != null))
                        {
                            pfile.resultLog =
                                " на абонента(ов):\r\n" + String.Join("\r\n", (from c in certs select c.Certificate + "\tИД Ключа:" + c.KeyId + "\tSN :" + c.SerialNum));
                        }
                        break;

                    case ACTS.TO_TRANS:
                        string tmpPath = "";
                        // The source must have the .arj extension, and a path to an existing
                        // archiver must be configured, before anything is unpacked.
                        if (String.IsNullOrEmpty(pfile.file.Extension) || pfile.file.Extension.ToLower() != ".arj")
                            throw new ScExceptions(Err.ERROR_NO_FILE, "Для заданной операции необходимы файлы с расширением .ARJ");
                        if (String.IsNullOrEmpty(cnfg.D_arj_path) || !File.Exists(cnfg.D_arj_path))
                            throw new ScExceptions(Err.ERROR_NO_FILE, "Для заданной операции необходимо в настройках задать путь до архиватора ARJ");
                            
                        // An empty tmpPath makes UnPack extract into the freshly cleared working
                        // folder. deleteOrigin false keeps the archive, because Pack writes the
                        // processed files back into it.
                        UnPack(pfile.file.FullName, ref tmpPath, false);
                        // Every inner file except the one named "заголовок.xml" is signed,
                        // compressed and encrypted in place. After each step FileReplacer moves
                        // fileOut over the file, so it always holds the latest stage.
                        foreach (string fl in Directory.GetFiles(tmpPath))
                        {
                            if (!fl.ToLower().EndsWith("заголовок.xml"))
                            {
                                sgntr.signFile(fl, fileOut);
                                FileReplacer(fileOut, fl);
                                Compress2(fl, fileOut);
                                FileReplacer(fileOut, fl);
                                sgntr.EncryptFile(fl, fileOut, certs);
                                FileReplacer(fileOut, fl);
                            }
                        }
                        // Tmppath is the folder that UnPack's call to CreateOrClearTMP set, which
                        // is the same folder as tmpPath here. The packed archive is then signed
                        // into fileOut, and the final FileReplacer puts the signed archive in its
                        // place.
                        Pack(Tmppath, pfile.file.FullName);
                        sgntr.signFile(pfile.file.FullName, fileOut);
                        pfile.result = "На файлы внутри архива КА установлен, они сжаты и зашифрованы";
                        if ((cnfg.isCMD) || (cnfg.log != null))
                        {
                            pfile.resultLog =
                                " на абонента(ов):\r\n" + String.Join("\r\n", (from c in certs select c.Certificate + "\tИД Ключа:" + c.KeyId + "\tSN :" + c.SerialNum));
                        }
                        break;

                    case ACTS.COMPRESS:
                        Compress2(pfile.file.FullName, fileOut);
                        pfile.result = "Файл сжат";
                        break;

                    case ACTS.DECOMP:
                        DecompressFile2(pfile.file.FullName, fileOut);
                        pfile.result = "Файл распакован";
                        break;

                    case ACTS.CHKDETCH:
                        // The detached signature must sit beside the file as "<name>.s"; both
                        // files are read whole into memory.
                        if (File.Exists(pfile.file.FullName + ".s"))
                        {
                            sgntr.CheckMemSignSeparate(File.ReadAllBytes(pfile.file.FullName), File.ReadAllBytes(pfile.file.FullName + ".s"), out pfile.NameKAID, out pfile.sign_owner,out pfile.CaDate);
                            pfile.result = "КА верен";
                            if (cnfg.log != null)
                                pfile.resultLog = "\tИД КА:" + pfile.NameKAID + "\tОписание КА:" + pfile.sign_owner;
                        }
                        else
                            throw new ScExceptions(Err.ERROR_NO_FILE, "Для заданной операции необходимы файлы с расширением .s");
                        break;

                    case ACTS.ENC_INFO:
                        // Only reads the encrypted file, so nothing replaces the source.
                        string enc_abons = sgntr.EncryptedInfoFile(pfile.file.FullName);
                        pfile.result = "Файл зашифрован на " + enc_abons;
                        break;
                }
                // FileReplacer does nothing when fileOut was never created, which covers the
                // check-only and in-memory actions.
                FileReplacer(fileOut, pfile.file.FullName);
            }
            #region Catch-finally
            catch (SignatureException o)
            {
                // Other exception types, such as an IOException from FileReplacer, are not caught
                // here and reach StartProcess's general handler.
                pfile.result = o.Message;
                pfile.ErrCode = o.ErrCode;
                pfile.IsError = true;
                if (err_wnd) MessageBox.Show("Код:" + pfile.ErrCode + " (" + o.Message + ")" + "\r\n" + "Файл " + pfile.file.FullName, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (ScExceptions d)
            {
                pfile.result = d.Message;
                pfile.ErrCode = (int)d.errcode;
                pfile.IsError = true;
                if (err_wnd) MessageBox.Show("Код:" + pfile.ErrCode + " (" + d.Message + ")" + "\r\n" + "Файл " + pfile.file.FullName, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // After an error the ".temp" holds at most a partial or stale result; while the
                // source is there, it is dropped and the source keeps its content.
                if (pfile.IsError && File.Exists(pfile.file.FullName)) File.Delete(fileOut);
                // Removed on every exit; File.Delete does not throw when the file is missing.
                File.Delete(fileOut + "2");
            }
            #endregion
        }

        /// <summary>
        /// Moves src over dest, deleting dest first, and does nothing when src is missing. When
        /// File.Move raises IOException, it retries with a longer wait before the delete and before
        /// the move: 0 ms, then 100 ms, then 200 ms. After the third failed attempt it throws with
        /// the attempt count. A failure in File.Delete is not retried.
        /// </summary>
        private void FileReplacer(string src, string dest, int attempt = 1, int sleepTime = 0)
        {

            if (File.Exists(src))
            {
                System.Threading.Thread.Sleep(sleepTime);
                File.Delete(dest);
                System.Threading.Thread.Sleep(sleepTime);

                try
                {
                File.Move(src, dest);
                }
                catch (IOException ex)
                {
                    if(attempt >= 3)
                        throw new IOException(ex.StackTrace + "\r\n" + ex.Message + "\r\n" + "Проведено попыток замены " + attempt);
                    else
                        FileReplacer(src,
                            dest,
                            attempt + 1,
                            sleepTime + 100);

                }

            }
        }

        #endregion

        //Создание списка исходных файлов по маске. Имя файла может содержать символы "?" и "*".
        private void ParseExpr(List<FileInfo> files, string file)
        {
            // Splits a path or mask into a folder part and a name part and adds the matching files
            // to the list.
            file = file.Replace("\"", "");
            // Takes everything after the last slash or backslash as the name, and the rest,
            // including its trailing separator, as the folder. For example, "C:\in\*.txt" gives
            // the name "*.txt" and the folder "C:\in\".
            Regex getFlName = new Regex(@"([^\\/]+$)");
            Match m = getFlName.Match(file);
            string flName = m.Groups[1].Value;
            string dirName = file.Substring(0, file.Length - flName.Length);
            // A mask that matches nothing adds nothing and raises no error. A plain name must
            // exist, or ScExceptions with ERROR_NO_FILE is thrown.
            if (flName.Contains("?") || flName.Contains("*"))
            {
                // A mask with no folder part is searched in the current directory.
                foreach (string sourceDir in Directory.GetFiles(String.IsNullOrEmpty(dirName) ? "." : dirName, flName))
                {
                    if (File.Exists(sourceDir))
                    {
                        FileInfo fly = new FileInfo(sourceDir);
                        files.Add(fly);
                    }
                }
            }
            else
            {
                if (File.Exists(file))
                {
                    FileInfo fly = new FileInfo(file);
                    files.Add(fly);
                }
                else
                    throw new ScExceptions(Err.ERROR_NO_FILE, "Файла " + file + " не существует.");
            }
        }
        #region Проверка введенных параметров
        /// <summary>
        /// The checks run in this order: the key device, the file list, the action, CHECK_ATT's
        /// signature file, the signature provider, and then the recipient certificates for
        /// encrypting actions.
        /// </summary>
        private void CheckCommands()
        {
            // Если диск определён, то проверяем его готовность
            if (!String.IsNullOrEmpty(cnfg.D_drive) && cnfg.D_drive.ToLower() != "etoken" 
                && cnfg.D_drive.ToLower() != "rutoken"
                && cnfg.D_drive.ToLower() != "vdtoken")
            {
                DriveInfo di = new DriveInfo(cnfg.D_drive); 
                if (!di.IsReady || !Directory.Exists(cnfg.D_drive))
                {
                    throw new ScExceptions(Err.ERROR_NO_KEYDEV, "Не удалось получить путь до ключевого носителя.");
                }
            }
            if (Files_src == null || Files_src.Count == 0)
                throw new ScExceptions(Err.ERROR_NO_FILE, "Должен быть указан файл.");
            if (Action == ACTS.NONE)
                throw new ScExceptions(Err.ERROR_NO_OPERATION, "Должна быть указана операция над файлом.");
            if (Action == ACTS.CHECK_ATT)
            {
                // CHECK_ATT pairs a single file with a single signature file, so exactly one
                // source file is required.
                if (Files_src.Count != 1)
                    throw new ScExceptions(Err.ERROR_NO_FILE, "Должен быть указан один файл для проверки КА.");
                if (String.IsNullOrEmpty(file_ca))
                    file_ca = Files_src[0].FullName + ".s";
                if (!File.Exists(file_ca))
                    throw new ScExceptions(Err.ERROR_NO_PACKET, "Должен быть указан файл, в котором сохранен КА.");

            }
            if (Action != ACTS.COMPRESS && Action != ACTS.DECOMP)
            {
                // checkOnly is true for the four actions that verify or remove a signature and
                // false for the others.
                bool checkOnly = Action == ACTS.CHECK_ATT || Action == ACTS.CHECK_CA || Action == ACTS.CHKDETCH || Action == ACTS.DEL_CA;
                sgntr = new SgntrClass2020.ClsSignatureNew(cnfg.LocalDict, cnfg.PersonDict, cnfg.Ldap, cnfg.Pincode, checkOnly);
                sgntr.Init();
            }


            // Runs for every action that encrypts, and fills certs before StartProcess calls
            // AbortOperation.
            if (Action == ACTS.TO_TRANS || Action == ACTS.CRYPT_MGTU || Action == ACTS.TO_CRYPT || action == ACTS.CRYPT || action == ACTS.CRYPT_FSFM || action == ACTS.CRYPT_COMPRESS)
            {
                List<CCertificate> certList = new List<CCertificate>();
                certs = new List<CCertificate>();
                string cert;
                List<string> abonents = cnfg.Abon;
                sgntr.GetCertList(certList);

                foreach (var c in certList)
                {
                    cert = c.Certificate;
                    // The subject is lowercased and stripped of quotes; -a lowercases and strips
                    // quotes from the abonent values too.
                    string trimmed = cert.ToLower().Trim().Replace("\"", "");

                    abonents.ForEach(a =>
                    {
                        // A certificate matches when its subject contains "(o)=" or "o=" followed
                        // by the abonent with no dot after it, or when the whole subject equals
                        // the abonent. For example, with abonent "abc", "o=abc,cn=x" matches,
                        // "o=abc.d" does not, and "o=abcd" does.
                        if ((trimmed.Contains("(o)=" + a) && !trimmed.Contains("(o)=" + a + ".")) || (trimmed.Contains("o=" + a) && !trimmed.Contains("o=" + a + ".")) || (trimmed.Equals(a)))
                        {
                            certs.Add(c);
                        }
                    });

                }

                // Only counts are compared. certs gets one entry for each matching certificate and
                // abonent pair, so two certificates matching one abonent count as two entries.
                if (certs.Count < abonents.Count)
                    throw new ScExceptions(Err.ERROR_NO_ABONENT_NUM, (abonents.Count > 1 ? "Не удалось получить все сертификаты абонентов для шифрования." : "Не удалось получить сертификат абонента."));
            }
        }
        #endregion

        #region Обработка параметров
        /// <summary>
        /// Letters with no case here are ignored. When several action switches are given, the last
        /// one wins.
        /// </summary>
        private void GetCommand(string cmnd, string param)
        {
            switch (cmnd)
            {
                case "o":
                    if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_ERROR_EXISTS, "Не указан файл лога");
                    // The log uses eCodePage, which StartProcess set before the switches were
                    // parsed.
                    cnfg.log = new Log(param);
                    cnfg.log.eCodePageLog = eCodePage;
                    break;
                case "m": Action = ACTS.TO_CRYPT; break;
                case "z": Action = ACTS.TO_TRANS; break;
                case "s": Action = ACTS.SET_CA; break;
                case "c": Action = ACTS.CHECK_CA; break;
                case "t": Action = ACTS.SET_ATT; break;
                case "p": Action = ACTS.CHECK_ATT; break;
                case "e": Action = ACTS.CRYPT; break;
                case "d": Action = ACTS.DCRPT; break;
                case "r": Action = ACTS.DEL_CA; break;
                case "y": Action = ACTS.COMPRESS; break;
                case "x": Action = ACTS.DECOMP; break;
                case "k": if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_NO_PACKET, "Должен быть указан файл, в котором сохранен КА.");
                    file_ca = param;
                    break;
                case "a": if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_NO_ABONENT_NUM, "Не удалось получить абонента для шифрования.");
                    // Replaces the configured abonent list. Several recipients are separated by
                    // ";", for example "a;b" gives ["a","b"].
                    cnfg.Abon = new List<string>(param.Replace("\"", "").ToLower().Split(';'));
                    break;
                case "f": if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_NO_FILE, "Должен быть указан файл.");
                    // The assignment inside the call replaces any list built by an earlier -f or
                    // -l.
                    ParseExpr(Files_src = new List<FileInfo>(), param);
                    break;
                case "l":
                    if (String.IsNullOrEmpty(param) || !File.Exists(param.Replace("\"", "")))
                        throw new ScExceptions(Err.ERROR_NO_FILE, "Укажите верный путь и/или имя файла-задания со списком файлов.");
                    LoadFilesFromList(Files_src = new List<FileInfo>(), param.Replace("\"", ""));
                    break;
                // Only the exact value "0" turns the error windows off; any other value turns them
                // on.
                case "b": err_wnd = (param == "0") ? false : true; break;
                case "g": if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_NO_KEYDEV, "Не удалось получить путь до ключевого носителя.");
                    cnfg.D_drive = param;
                    break;
                case "v":
                    if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_NO_OPENKEYCA, "Не удалось получить путь до персонального справочника сертификатов.");
                    cnfg.PersonDict = param;
                    break;
                case "w":
                    if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_NO_OPENCRYPTKEY, "Не удалось получить путь до локального справочника сертификатов.");
                    cnfg.LocalDict = param;
                    break;
                case "q":
                    if (String.IsNullOrEmpty(param))
                        throw new ScExceptions(Err.ERROR_NO_PIN, "Должен быть указан пин-код.");
                    cnfg.Pincode = param;
                    break;
                // Only the value is checked here; the encoding itself was applied earlier from the
                // raw switch text.
                case "u":
                    if (String.IsNullOrEmpty(param)) throw new ScExceptions(Err.ERROR_ERROR_EXISTS, "Должна быть указана кодировка");
                    switch (param)
                    {
                        case "1251":
                        case "866":
                        case "UTF8":
                            break;
                        default:
                            throw new ScExceptions(Err.ERROR_ERROR_EXISTS, "Должна быть указана корректная кодировка");
                    }
                    break;
                case "j":
                    action = ACTS.CRYPT_COMPRESS;
                    break;
                case "i":  // получить серийные номера сертификатов (при шифровании)
                    action = ACTS.ENC_INFO;
                    break;
            }
        }
        #endregion

        //Загрузка списка файлов из файла - задания
        private void LoadFilesFromList(List<FileInfo> files, string list)
        {
            // The task list is read in the chosen encoding. Each non-blank line may be a path or a
            // mask. A missing plain name makes ParseExpr throw, which stops the whole list.
            string[] fList = File.ReadAllLines(list, eCodePage);
            if (fList.Length == 0)
                throw new ScExceptions(Err.ERROR_WARNING, "Отсутствуют файлы в перечне.");
            foreach (string flName in fList)
            {
                if (String.IsNullOrWhiteSpace(flName)) continue;
                ParseExpr(files, flName);
            }
        }

        //Создание или очистка временной папки для операции
        protected string CreateOrClearTMP()
        {
            string Tmp;
            Tmp = Path.Combine(Path.GetTempPath(), "NSC1.tmp");
            if (!Directory.Exists(Tmp)) Directory.CreateDirectory(Tmp);
            foreach (string f in Directory.GetFiles(Tmp))
                File.Delete(f);
            foreach (string d in Directory.GetDirectories(Tmp))
                Directory.Delete(d, true);
            tmppath = Tmp;
            return tmppath;
        }
        #region Работа с архивом
        //Распаковка файла
        #region UpackAndPack
        protected void UnPack(string aFile, ref string aOut, bool deleteOrigin = true)
        {

            try
            {
                {
                    ProcessStartInfo pStartInfo = new ProcessStartInfo();
                    string tmp = CreateOrClearTMP();
                    if (String.IsNullOrEmpty(aOut)) aOut = tmp;
                    // A trailing backslash before the closing quote would escape the quote when
                    // Windows parses the command line, so it is removed.
                    if (aOut[aOut.Length - 1] == '\\') aOut = aOut.Substring(0, aOut.Length - 1);
                    string ext = Path.GetExtension(aFile);

                    pStartInfo.Arguments = " x -y \"" + aFile + "\" \"" + aOut + "\"";
                    // A name with no extension and no trailing dot is passed with a dot added, for
                    // example "C:\in\data" becomes "C:\in\data.".
                    if (ext == null || ext == String.Empty)
                    {
                        if (aFile[aFile.Length - 1] != '.')
                        {
                            pStartInfo.Arguments = " x -y \"" + aFile + ".\" \"" + aOut + "\"";
                        }
                    }
                    pStartInfo.FileName = cnfg.D_arj_path;
                    pStartInfo.CreateNoWindow = true;

                    using (Process process = Process.Start(pStartInfo))
                    {
                        if (process != null)
                        {
                            // Waits for the archiver to finish; a non-zero exit code, or a process
                            // that failed to start, becomes ERROR_ARJ.
                            process.WaitForExit();
                            if (process.ExitCode != 0)
                                throw new ScExceptions(Err.ERROR_ARJ, "Ошибка разархивирования файла арxиватором Arj.");
                        }
                        else throw new ScExceptions(Err.ERROR_ARJ, "Ошибка при старте процесса разархивирования ариватором Arj.");
                    }
                }
            }
            catch (ScExceptions)
            {
                throw;
            }
            finally
            {
                // When deleteOrigin is true, the archive is deleted whether or not extraction
                // succeeded, and any error from that delete is ignored.
                try
                {
                    if (deleteOrigin) File.Delete(aFile);
                }
                catch (Exception)
                {
                }
            }
        }

        //Упаковка файла
        protected void Pack(string aFile, string aOut)
        {
            // Runs the archiver with the "m -e" arguments, the archive path aOut, and the source
            // aFile; TO_TRANS passes the working folder as aFile. A non-zero exit code becomes
            // ERROR_ARJ.
            ProcessStartInfo pStartInfo = new ProcessStartInfo();
            try
            {
                pStartInfo.Arguments = " m -e \"" + aOut + "\" \"" + aFile + "\"";
                pStartInfo.FileName = cnfg.D_arj_path;
                pStartInfo.CreateNoWindow = true;
                using (Process process = Process.Start(pStartInfo))
                {
                    if (process != null)
                    {
                        process.WaitForExit();
                        if (process.ExitCode != 0)
                            throw new ScExceptions(Err.ERROR_ARJ, "Ошибка архивирования файла " + aFile + " ариватором Arj.");
                    }
                    else throw new ScExceptions(Err.ERROR_ARJ, "Ошибка при старте процесса архивирования ариватором Arj.");
                }
            }
            catch (ScExceptions)
            {
                throw;
            }
        }
        #endregion
        #endregion
        //Проверка сертификата на возможность отправки банку
        private bool CheckCertIsMGTU(List<CCertificate> certs)
        {
            string cert = null;
            foreach (CCertificate c in certs)
            {
                string current = c.Certificate;
                string trimmed = current.ToLower().Replace(" ", "").Replace("\"", "");
                
                if(trimmed.Contains("(o)=l.45.1") || trimmed.Contains("o=l.45.1"))
                    cert = current;

                if (trimmed.Contains("o=gubr") && !trimmed.Contains("o=gubr."))
                    cert = current;
            }
            if (!String.IsNullOrEmpty(cert))
                return true;
            return false;
        }
        //Предупреждение о возможности зашифрования файла для ненастоящего банка
        public bool AbortOperation()
        {
            if (!CheckCertIsMGTU(certs))
            {
                if (cnfg.isCMD)
                    throw new ScExceptions(Err.ERROR_NO_ABONENT_NUM, "Сертификат, на котором будет зашифрован файл на ГУ БАНКА РОССИИ по ЦФО, не является допустимым для шифрования на ГУ БАНКА РОССИИ по ЦФО.");
                else
                    if (System.Windows.Forms.MessageBox.Show("Сертификат, на котором будет зашифрован файл на ГУ БАНКА РОССИИ по ЦФО, \r\nне является допустимым для шифрования на ГУ БАНКА РОССИИ по ЦФО. В сертификате организация должна быть указана как \"O=l.45.1\".\r\nДля продолжения операции нажмите кнопку \"Да\"(\"Yes\"). Отказаться от операции - \"Нет\"(\\\"No\\\").", "Внимание",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) ==
                    System.Windows.Forms.DialogResult.Yes)
                        return false;
                    else
                        return true;
            }
            return false;
        }
    }
}
