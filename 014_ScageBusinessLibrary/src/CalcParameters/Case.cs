/*
 * Serializable record holding a case number and its envelopes.
 */
using ScageBusinessLibrary.Phasage;
using System;
using System.Collections.Generic;

namespace ScageBusinessLibrary.CalcParameters
{
   
    [Serializable]
    public class Case
    {
        public Case()
        {
        }

        public int Number { get; set; }

        /// <summary>
        /// Null until assigned, since the constructor creates no list.
        /// </summary>
        public List<IEnvelope> Envelope { get; set; }
    }
}
