/*
 * Records an exception raised during a test as a result item carrying its message and stack trace.
 * Both constructors set Result to EXCEPTION. Equality adds those two strings to Item's Name and
 * Result comparison, and the hash covers the same four values.
 */
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Results
{
    [Serializable]
    public class ExceptionItem : Item
    {
        public string Message { get; set; }
        public string StackTrace { get; set; }        

        public ExceptionItem()
        {
            Result = Misc.Enums.ResultType.EXCEPTION;   
        }

        /// <summary>
        /// Name is left null by both constructors.
        /// </summary>
        public ExceptionItem(string msg, string stack)
        {            
            this.Result = Misc.Enums.ResultType.EXCEPTION;
            this.Message = msg;
            this.StackTrace = stack;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            ExceptionItem other = (ExceptionItem)obj;
            return base.Equals(obj) && this.Message == other.Message && this.StackTrace == other.StackTrace;
        }

        public override string ToString()
        {
            return "-> " + Messages.Exception + ": " + Message + Environment.NewLine + Messages.ErrorStack + ": " + this.StackTrace + Environment.NewLine;
        }

        /// <summary>
        /// Hashes Name and Result directly rather than through base.GetHashCode, covering the same
        /// fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -307019840;            
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Name);
            hashCode = hashCode * -1521134295 + Result.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Message);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(StackTrace);
            return hashCode;
        }
    }
}
