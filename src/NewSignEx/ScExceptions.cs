using System;

namespace NewSignEx
{
    /// <summary>
    /// Свой класс исключений.
    /// </summary>
    
    class ScExceptions : Exception
    {
        /// <summary>
        /// Stays ERROR_WARNING, value 0, when the parameterless constructor is used.
        /// </summary>
        public Err errcode;
        /// <summary>
        /// Конструктор и супер-конструктор от суперкласса Exception.
        /// </summary>
        public ScExceptions() : base() {}
        public ScExceptions(Err errcode, string message) : base(message) { this.errcode = errcode; }
    }
}
