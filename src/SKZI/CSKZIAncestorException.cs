/*
 * Exception type for the crypto base class. One constructor also stores a numeric error code,
 * which SignatureException exposes.
 */
using System;

namespace SKZI {
    public class CSKZIAncestorException : Exception {

        /// <summary>
        /// Stays 0 unless the (message, code) constructor sets it.
        /// </summary>
        protected Int16 iSKZIErrorCode;

        public CSKZIAncestorException() {

        }

        public CSKZIAncestorException(string message) : base(message) {
            
        }

        public CSKZIAncestorException(string message, Int16 aSKZIErrorCode)
            : base(message) {
            iSKZIErrorCode = aSKZIErrorCode;
        }

        public CSKZIAncestorException(string message, Exception inner)
            : base(message, inner) {
           
        }
    }
}
