/*
 * Holds a camera's identifier and IP address as plain settable strings, with an empty default
 * constructor.
 */
using System;

namespace DRAREREX.Intellect.QueueLength.Models
{
    public class IntellectCamera
    {
        public String Id { get; set; }
        public String Ip { get; set; }

        #region .    Constructors    .
        public IntellectCamera()
        {
        }
        #endregion
    }
}
