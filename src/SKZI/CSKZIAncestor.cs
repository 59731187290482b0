/*
 * Base class for cryptographic operations on files and memory blocks, with certificates passed as
 * CCertificate objects and lists. Each virtual member here throws CSKZIAncestorException with a
 * message naming that member, so a subclass must override every member its callers use, starting
 * with Init. Disposal follows the standard pattern: Dispose and the finalizer both go through
 * Dispose(bool).
 */
using System;
using System.Collections.Generic;

namespace SKZI {
    public class CSKZIAncestor : IDisposable
    {
        private bool disposed = false;

        public CSKZIAncestor(string aKeyDev, string aSecretKeyPath, string aFaxKeyPath, string aOpenKeyPath) {

        }

        /// <summary>
        /// Passing true marks a call from user code. Suppressing finalization afterwards keeps the
        /// finalizer from running Dispose(false) again on an already released object.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides get true from Dispose and false from the finalizer. The flag is set after the
        /// first call, so the body under !disposed runs at most once, however often Dispose is
        /// called.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposed) {

            }
            disposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~CSKZIAncestor() {
             Dispose(false);
        }

        /// <summary>
        /// The base throws, so Init must be overridden before any instance can be used.
        /// </summary>
        public virtual void Init() {
            throw new CSKZIAncestorException("Необходимо реализовать Init");
        }

        public virtual void Uninit() {
            throw new CSKZIAncestorException("Необходимо реализовать Uninit");
        }
        // Установка подписи
        public virtual void SetFileCA(string aFileIn, string aFileOut, string  Init){
            throw new CSKZIAncestorException("Необходимо реализовать SetFileCA");
        }
        // Вчитывание подписи
        public virtual void CheckFileCA(string aFileIn, string aFileOut, bool deleteCA, 
                                        out string aCertificate, out string sKeyAlias, out DateTime adt) {
            // Throwing lets the base return without assigning its out parameters. An override must
            // assign aCertificate, sKeyAlias and adt on every path that returns normally.
            throw new CSKZIAncestorException("Необходимо реализовать CheckFileCA");
        }
        // Вчитывание подписи
        public virtual void CheckFileCA(string fileIn, bool deleteCA, out string sAbonCryptAddr, 
                                                                     out string sKeyAlias, out DateTime adtSignForming) {
            // The same rule holds for this overload's three out values.
            throw new CSKZIAncestorException("Необходимо реализовать CheckFileCA 2");
        }

        // Дешифровывание файла
        public virtual void DecryptFile(string aFileIn, string aFileOut)
        {
            throw new CSKZIAncestorException("Необходимо реализовать DecryptFile");
        }
        // Дешифрование
        public virtual void Decrypt(string aFileIn, string aFileOut, UInt16 abonent)
        {
            throw new CSKZIAncestorException("Необходимо реализовать Decrypt");
        }
        // Шифрование файла
        public virtual void EncryptFile(string aFileIn, string aFileOut, List<CCertificate> alstCertificats)
        {
            throw new CSKZIAncestorException("Необходимо реализовать EncryptFile");
        }
        // Получение ключа - идентификатора по Block
        public virtual UInt16 GetCryptKey(String fileName, IntPtr block, Int32 len, out UInt16 abonent, out string Seria)
        {
            // An override must return the key and also assign abonent and Seria.
            throw new CSKZIAncestorException("Необходимо реализовать GetCryptKey");
        }
        /// <summary>
        /// The caller supplies and owns the list object that this method is given.
        /// </summary>
        public virtual void GetCertList(List<CCertificate> alstCertificats) {
            throw new CSKZIAncestorException("Необходимо реализовать GetCertList");
        }

        // Проверка отделенной подписи
        public virtual void CheckMemSeparte(byte[] block, string sign_blockBase64, out string sAbonCryptAddr, 
                                            out string sKeyAlias, out DateTime adtSignForming) {
            throw new CSKZIAncestorException("Необходимо реализовать CheckMemSeparte");
        }

        /// <summary>
        /// aCA is an out parameter, so an override must assign it before returning.
        /// </summary>
        public virtual void SignMemSeparate(byte[] aSrc, out byte[] aCA, string aIDKey) {
            throw new CSKZIAncestorException("Необходимо реализовать SignMemSeparate");
        }

        public virtual string GetRegNumFromCert(CCertificate aCertificate) {
            throw new CSKZIAncestorException("Необходимо реализовать GetRegNumFromCert");
        }

    }
}
