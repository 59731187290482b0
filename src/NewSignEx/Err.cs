using System.Windows.Forms;
using VCERTCOMLib;

namespace NewSignEx
{
    /// <summary>
    /// >Определение кодов ошибок
    /// 
    ///Номер кода возврата состоит из двух частей:
    ///     * код класса ошибки (задает размер единиц измерения кода ошибки);
    ///     * код ошибки (уточняет описание ошибки).
    ///
    ///Для класса ошибок описан перечень кодов ошибки.
    ///Коды ошибки определены в таблице ниже:
    /// 
    /// </summary>
    
    enum Err
    {
        //Нет
        ERROR_WARNING,

        //Класс ошибки (100 единиц = 4- ошибки работы с токеном)
        ERROR_NO_VCERT_CLASS = 400,           //0- нет библиотеки VCertCOM.dll
        /// <summary>
        /// Each code is class times 100 plus the error number, e.g. 415 is class 4, error 15.
        /// Unnumbered members take the previous value plus one, so this is 401 and
        /// ERROR_ERROR_EXISTS is 404.
        /// </summary>
        ERROR_NO_ABONENT_NUM,           //1- не указан номер абонента
        ERROR_NO_OPERATION,             //2- не указана операция
        ERROR_NO_FILE,                  //3- не указано имя файла
        ERROR_ERROR_EXISTS,             //4- обнаружена ошибка
        ERROR_NO_KEYDEV = 412,                //12- не указано устройство
        ERROR_NO_OPENKEYCA = 414,             //14- не указан файл с ключом ЦС
        ERROR_NO_OPENCRYPTKEY = 415,          //15- не указан файл с ключом
        /// <summary>
        /// Declared after 415, but enum values come from the explicit numbers, not the order of
        /// members.
        /// </summary>
        ERROR_NO_PACKET = 409,                //9- не указан пакет

        //Класс ошибки (100 единиц = 5- ошибки упаковки и криптографических операций)
        ERROR_ARJ = 501,                //1- ошибка при запуске ARJ
        /// <summary>
        /// Follows ERROR_ARJ = 501, so this is 502 and ERROR_NO_PIN is 504.
        /// </summary>
        ERROR_COMP,                     //2- ошибка упаковки
        ERROR_DECOMP,                   //3- ошибка распаковки
        ERROR_NO_PIN,                   //4- не введен PIN-код
        ERROR_SIGN,                     //5- ошибка подписи
        /// <summary>
        /// The explicit 506 equals the implicit next value. ERROR_ENCRYPT through ERROR_GETCERTS
        /// continue as 507 to 510. Inserting a member above would shift them unless they are
        /// numbered explicitly.
        /// </summary>
        ERROR_CHECK_CA = 506,                 //6- ошибка проверки подписи пакета
        ERROR_ENCRYPT,                  //7- ошибка шифрования
        ERROR_DECRYPT,                  //8- ошибка дешифрации
        ERROR_INIT,                     //9- ошибка инициализации токена
        ERROR_GETCERTS                  //10- Ошибка получения списка сертификатов
    }
}
