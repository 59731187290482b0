using System.Windows.Forms;
using VCERTCOMLib;
using NewSignEx;

namespace NewSignEx
{
    /// <summary>
    ///Определение типов операций при работе с СКЗИ
    ///</summary>
    public enum ACTS
    {
        /// <summary>
        /// NONE is 0, so it is the default value of an unassigned ACTS.
        /// </summary>
        NONE,           //Пустой шаг
        /// <summary>
        /// Values are implicit and count from 0, so ENC_INFO is 16. Inserting or reordering members
        /// changes every value after that point.
        /// </summary>
        TO_CRYPT,       //Зашифровать для сертификата
        TO_TRANS,       //Подписать и отправить пакет
        SET_CA,         //Установить сертификат
        CHECK_CA,       //Проверить сертификат
        SET_ATT,        //Установить аттрибут
        CHECK_ATT,      //Проверить аттрибут
        CRYPT,          //Зашифровать без сертификата
        DCRPT,          //Дешифрировать
        DEL_CA,         //Удалить сертификат из списка
        CRYPT_MGTU,     //Зашифровать без сертификата(МГТУ)
        CRYPT_FSFM,     //Зашифровать без сертификата(ФСФМ)
        COMPRESS,       //Сжать файл(ARJ32)
        DECOMP,         //Разжать файл(ARJ32)
        CHKDETCH,       //Проверить файл на разрушение
        CRYPT_COMPRESS, //Зашифровать файл с сертификатом
        ENC_INFO        //Получить информацию о зашифрованном узле
    }
}
