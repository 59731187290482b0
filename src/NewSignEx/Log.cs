using System;
using System.IO;
using System.Text;

namespace NewSignEx
{
    /// <summary>
    /// Лог-файл программы: одна строка на запись с датой и временем, кодом и текстом.
    /// </summary>
    public class Log
    {
        private string sPath;

        /// <summary>
        /// Кодировка лога; ConsoleMet задаёт её ключом -u, по умолчанию Windows-1251.
        /// </summary>
        public Encoding eCodePageLog = Encoding.GetEncoding(1251);

        public Log(string aPath)
        {
            sPath = aPath;
        }

        /// <summary>
        /// Пишет строку в лог: при aAppend = true дописывает в конец файла, иначе начинает файл заново.
        /// </summary>
        public void Write(int aCode, string aText, bool aAppend)
        {
            using (StreamWriter sw = new StreamWriter(sPath, aAppend, eCodePageLog))
            {
                sw.WriteLine(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "\t" + aCode + "\t" + aText);
            }
        }
    }
}
