/*
 * Holds bindable data classes for contracts and certificates, and SearchableList<T>, a BindingList
 * that can find an item by property value. The DisplayName attributes give the captions that
 * TypeDescriptor-based binding shows, such as grid column headers. CContracts and CCertificates
 * are typed lists built on SearchableList, so both can be bound and searched by property name.
 */
using System;
using System.ComponentModel;

namespace SKZI {
    /// <summary>
    /// Plain data record; every property reads and writes its backing field directly.
    /// </summary>
    public class CContract {
        private string sRegNum;
        private string sCOName;
        private string sContractNumber;
        private string sNotice;
        private string sExecutor;
        private string sPhoneNumber;

        private DateTime dtConclude;
        private DateTime dtStart;
        private DateTime dtFinish;

        /// <summary>
        /// RegNum and COName are not set here and stay null, while the other strings become empty.
        /// </summary>
        public CContract() {
            sContractNumber = "";
            sNotice = "";
            sExecutor = "";
            sPhoneNumber = "";

            // The dates start as DateTime.MinValue, which is also the default a DateTime field
            // would have.
            dtConclude = DateTime.MinValue;
            dtStart = DateTime.MinValue;
            dtFinish = DateTime.MinValue;
        }

        public CContract(string aRegNum, string aCOName, string aContractNumber, string aNotice, string aExecutor, string aPhoneNumber,
                                         DateTime adtConclude, DateTime adtStart, DateTime adtFinish) {

            sContractNumber = aContractNumber;
            sRegNum = aRegNum;
            sCOName = aCOName;
            sNotice = aNotice;
            sExecutor = aExecutor;
            sPhoneNumber = aPhoneNumber;

            dtConclude = adtConclude;
            dtStart = adtStart;
            dtFinish = adtFinish;
        }  
              
        [DisplayName("Номер договора")]
        public string ContractNumber {
            get { return sContractNumber; }
            set { sContractNumber = value; }
        }

        [DisplayName("Рег.Номер субъекта")]
        public string RegNum {
            get { return sRegNum; }
            set { sRegNum = value; }
        }

        [DisplayName("Ниаменование")]
        public string COName {
            get { return sCOName; }
            set { sCOName = value; }
        }

        [DisplayName("Примечание")]
        public string Notice {
            get { return sNotice; }
            set { sNotice = value; }
        }

        [DisplayName("Исполнитель")]
        public string Executor {
            get { return sExecutor; }
            set { sExecutor = value; }
        }

        [DisplayName("Контакты")]
        public string PhoneNumber {
            get { return sPhoneNumber; }
            set { sPhoneNumber = value; }
        }

        [DisplayName("Дата заключения")]
        public DateTime Conclude {
            get { return dtConclude; }
            set { dtConclude = value; }
        }

        [DisplayName("Дата начала")]
        public DateTime Start {
            get { return dtStart; }
            set { dtStart = value; }
        }

        [DisplayName("Дата окончания")]
        public DateTime Finish {
            get { return dtFinish; }
            set { dtFinish = value; }
        }

    }

    /// <summary>
    /// Turns on BindingList searching: Find by name, or IBindingList.Find, ends up in FindCore.
    /// </summary>
    public class SearchableList<T> : BindingList<T> {
        /// <summary>
        /// Binding consumers check this flag before they call IBindingList.Find.
        /// </summary>
        protected override bool SupportsSearchingCore {
            get {
                // у нас есть поисковый функционал!
                return true;
            }
        }

        /// <summary>
        /// Looks up the property on T by name through reflection, then scans the items in list
        /// order and returns the first matching index, or -1. prop must name a public property of
        /// T.
        /// </summary>
        protected override int FindCore(System.ComponentModel.PropertyDescriptor prop, object key) {
            System.Reflection.PropertyInfo pi = typeof(T).GetProperty(prop.Name);

            // A null key returns -1 without scanning, even if some item's property is null.
            if (key != null) {
                // находим нужный индекс
                for (int i = 0; i < Count; ++i) {                                          
                    T item = Items[i];
                    // A string key matches any string value that starts with it, for example key
                    // "12" matches "1234". StartsWith is case-sensitive and culture-sensitive. The
                    // earliest match wins: in the list "123", "12", searching for "12" returns 0.
                    if (key.GetType().ToString().ToUpper().Contains("STRING")) {
                        string sfind = (string)key;
                        if (pi.GetValue(item, null) != null && pi.GetValue(item, null).GetType().ToString().ToUpper().Contains("STRING")) {                            
                            string sitem = (string)pi.GetValue(item, null);
                            if (sitem.StartsWith(sfind)) return i;
                        }
                    }
                    // Non-string keys, and strings that failed the prefix test, fall back to
                    // Equals. A boxed int 5 does not equal a long 5, so the key's type must match
                    // the property's type.
                    if(key.Equals(pi.GetValue(item, null))) return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Resolves the name case-insensitively (ignoreCase is true), so "regnum" finds RegNum. An
        /// unknown name returns -1 rather than throwing.
        /// </summary>
        public int Find(string property, object key) {
            // получить коллекцию свойств, 
            // проверить их существование, 
            // получить PropertyDescriptor и 
            // вызвать метод FindCore
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
            PropertyDescriptor prop = properties.Find(property, true);

            if (prop == null) {
                return -1;
            }
            return FindCore(prop, key);
        }
    }

    /// <summary>
    /// Typed list of contracts. For example, Find("RegNum", "77") gives the index of the first
    /// contract whose RegNum starts with "77".
    /// </summary>
    public class CContracts : SearchableList<CContract> {
        public CContracts() {
        
        }        
    }

    /// <summary>
    /// Only the certificate text and RegNum default to empty strings. Every other field stays null
    /// unless the chosen constructor assigns it.
    /// </summary>
    public class CCertificate {
        private string sCertificate;
        private string sRegNum;
        private string sKeyId;
        private string sOwnerName;
        private string sOwnerOrg;
        private string sKeyFrom;
        private string sKeyTo;
        private string sSerialNum;

        /// <summary>
        /// Has no DisplayName, so binding shows the plain property name as its caption.
        /// </summary>
        public string KeyId {
            get { return this.sKeyId; }
            set { sKeyId = value; }
        }

        public CCertificate() {
            sCertificate = "";
            sRegNum = "";
        }

        public CCertificate(string aCertificate) {
            sCertificate = aCertificate;
            sRegNum = "";
        }

        public CCertificate(string aCertificate, string aRegNum) {
            sCertificate = aCertificate;
            sRegNum = aRegNum;
        }

        public CCertificate(string aCertificate, string aRegNum, string aKeyId) {
            sCertificate = aCertificate;
            sRegNum = aRegNum;
            sKeyId = aKeyId;
        }

        public CCertificate(string aCertificate, string aRegNum, string aKeyId, string aSerialNum) {
            sCertificate = aCertificate;
            sRegNum = aRegNum;
            sKeyId = aKeyId;
            sSerialNum = aSerialNum;
        }

        public CCertificate(string aCertificate, string aRegNum, string aKeyId, string aOwnerName, string aOwnerOrg) {
            sCertificate = aCertificate;
            sRegNum = aRegNum;
            sKeyId = aKeyId;
            sOwnerName = aOwnerName;
            sOwnerOrg = aOwnerOrg;
        }

        public CCertificate(string aCertificate, string aRegNum, string aKeyId, string aOwnerName, string aOwnerOrg, string aKeyFrom, string aKeyTo, string aSerialNum) {
            sCertificate = aCertificate;
            sRegNum = aRegNum;
            sKeyId = aKeyId;
            sOwnerName = aOwnerName;
            sOwnerOrg = aOwnerOrg;
            sKeyFrom = aKeyFrom;
            sKeyTo = aKeyTo;
            sSerialNum = aSerialNum;
        }

        [DisplayName("Сертификат")]
        public string Certificate {
            get { return sCertificate; }
            set { sCertificate = value; }
        }

        [DisplayName("Рег. номер организации")]
        public string RegNum {
            get { return sRegNum; }
            set { sRegNum = value; }
        }

        [DisplayName("Владелец:ФИО")]
        public string OwnerName { 
            get { return sOwnerName; }
            set { sOwnerName = value; } 
        }

        [DisplayName("Владелец:Организация")]
        public string OwnerOrg {
            get { return sOwnerOrg; }
            set { sOwnerOrg = value; }
        }

        /// <summary>
        /// The validity dates are kept as strings, so Find matches them by text prefix, not as
        /// dates.
        /// </summary>
        [DisplayName("Ключ действителен с")]
        public string KeyFrom {
            get { return sKeyFrom; }
            set { sKeyFrom = value; }
        }

        [DisplayName("Ключ действителен по")]
        public string KeyTo {
            get { return sKeyTo; }
            set { sKeyTo = value; }
        }

        [DisplayName("Серийный номер")]
        public string SerialNum {
            get { return sSerialNum; }
            set { sSerialNum = value; }
        }

    }

    /// <summary>
    /// Typed, searchable list of certificates.
    /// </summary>
    public class CCertificates : SearchableList<CCertificate> {
        public CCertificates() {
        }
    }
}
