/*
 * Signature-specific exception that exposes the inherited numeric code through ErrCode. Only the
 * (message, code) constructor sets that code.
 */
using System;
using SKZI;

namespace SgntrClass {
    public class SignatureException : CSKZIAncestorException {
        public SignatureException() {

        }

        public SignatureException(string message) : base(message) {

        }

        public SignatureException(string message, Int16 aVerbaErrorCode) : base(message) {
            iSKZIErrorCode = aVerbaErrorCode;
        }

        public SignatureException(string message, System.Exception inner) : base(message, inner) {

        }

        /// <summary>
        /// Widens the Int16 code to int; it is 0 when no code was given.
        /// </summary>
        public int ErrCode {
            get { return this.iSKZIErrorCode; }
        }
    }
    
}
