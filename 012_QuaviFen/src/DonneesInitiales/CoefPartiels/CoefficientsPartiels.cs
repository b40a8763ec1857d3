/*
 * Holds a pair of partial-coefficient sets, Coefficients and CoefficientsMEL, together with the
 * name of the predefined table they come from. CopyFrom and EstEgalA work on both sets.
 * UpdateCoefficientsPartielsNameFromPredefined uses EstEgalA against the default tables in
 * ProgramCoefficientsPartiels to decide whether the values still match a named table or must be
 * labelled Personnalises. The class is also an event source: OnNeedSaveTo raises SaveTo then
 * Updated, and OnDies detaches subscribers.
 */
using QuaviFen.Actions;
using static QuaviFen.Configuration;
using QuaviFen.Localization;
using System;

namespace QuaviFen.DonneesInitiales.CoefPartiels
{
    public class CoefficientsPartiels 
        :  IEventSource<CoefficientsPartiels>
    {
        [Obsolete]
        public CoefPartCasGeneral CoefPartCasGeneral { get; set; }
        [Obsolete]
        public CoefPartEcranConsole CoefPartEcranConsole { get; set; }
        [Obsolete]
        public CoefPartBilanVertical CoefPartBilanVertical { get; set; }
        [Obsolete]
        public CoefPartKranz CoefPartKranz { get; set; }
        [Obsolete]
        public CoefPartPonderationResistances CoefPartPonderationResistances { get; set; }
        
        public ProgramCoefficientsPartiels.EnumCoefficientsPartiels CoefficientsPartielsName { get; set; }
        public ProgramCoefficientsPartiels.EnumCoefficientsPartiels CoefficientsPartielsNamePersonnalized { get; set; }
        public ProgramCoefficientsPartiels.EnumMethodePonderationResistances MethodePonderationResistance { get; set; }
        public CoefficientsV4 Coefficients { get; set; }

        public CoefficientsV4 CoefficientsMEL { get; set; }
        /// <summary>
        /// Both sets start non-null so that EstEgalA and IsValid can dereference them on a freshly
        /// built instance.
        /// </summary>
        public CoefficientsPartiels()
        {
            this.Coefficients = new CoefficientsV4();
            this.CoefficientsMEL = new CoefficientsV4();
        }
        public CoefficientsPartiels(ProgramCoefficientsPartiels.EnumCoefficientsPartiels coefficientsPartielsName) : this()
        {
            CoefficientsPartielsName = coefficientsPartielsName;
        }
        
        /// <summary>
        /// Replaces both sets with new CoefficientsV4 instances and copies values into them, so
        /// this object never shares set instances with source. A null set in source leaves an empty
        /// default set here. Only the two sets and the two names are copied.
        /// </summary>
        public void CopyFrom(CoefficientsPartiels source)
        {
            this.Coefficients = new CoefficientsV4();
            this.CoefficientsMEL = new CoefficientsV4();
            if (source.Coefficients != null)
            {
                this.Coefficients.CopyFrom(source.Coefficients);
            }

            if (source.CoefficientsMEL != null)
            {
                this.CoefficientsMEL.CopyFrom(source.CoefficientsMEL);
            }
            CoefficientsPartielsName = source.CoefficientsPartielsName;
            CoefficientsPartielsNamePersonnalized = source.CoefficientsPartielsNamePersonnalized;
         }

        /// <summary>
        /// Compares only the coefficient values of the two sets, not the names. The &amp;&amp;
        /// chain stops at the first set that differs.
        /// </summary>
        public bool EstEgalA(CoefficientsPartiels coeffs)
        {
            bool ok = true;
            ok = ok && this.Coefficients.EstEgalA(coeffs.Coefficients);
            ok = ok && this.CoefficientsMEL.EstEgalA(coeffs.CoefficientsMEL);
            return ok;
        }
        
        /// <summary>
        /// Tries each predefined table, using its KRea variant for KPRES and its AMRetain variant
        /// for any other program. The first table whose sets equal this one supplies both names and
        /// ends the method.
        /// </summary>
        public void UpdateCoefficientsPartielsNameFromPredefined(EnumProgram programName)
        {
            foreach (CoefficientsPartielsDefaultValues defVal in ProgramCoefficientsPartiels.Instance.CoefficientsPartielsDefaultValues.Values)
            {
                CoefficientsPartiels coeff =  programName == EnumProgram.KPRES
                    ? defVal.KReaCoefficientsPartiels
                    : defVal.AMRetainCoefficientsPartiels;
                
                if (EstEgalA(coeff))
                {
                    this.CoefficientsPartielsName = coeff.CoefficientsPartielsName;
                    CoefficientsPartielsNamePersonnalized = coeff.CoefficientsPartielsName;
                    return;
                }
            }

            // When no table matches, the previous name is kept in
            // CoefficientsPartielsNamePersonnalized unless it is already Personnalises, in which
            // case the remembered name stays as it was. Example: name Unitaires with edited values
            // gives remembered NF94_282_Eurocode7 and name Personnalises.
            if (this.CoefficientsPartielsName != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
            {
                if (this.CoefficientsPartielsName != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Unitaires)
                {
                    CoefficientsPartielsNamePersonnalized = this.CoefficientsPartielsName;
                }
                else
                {
                    CoefficientsPartielsNamePersonnalized = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.NF94_282_Eurocode7;
                }

            }
            this.CoefficientsPartielsName = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises;
        }

        public event Action<CoefficientsPartiels> Updated;
        public event Action<CoefficientsPartiels> SaveTo;
        public event Action<CoefficientsPartiels> ShallUnsubscribe;
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            this.SaveTo?.Invoke(this);
            this.Updated?.Invoke(this);
        }

        /// <summary>
        /// Acts only when no type is given or the type is this class. ShallUnsubscribe is raised
        /// before it is cleared, so its handlers run one last time.
        /// </summary>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            if (mySourceType == null || mySourceType == this.GetType())
            {
                this.Updated = null;
                this.SaveTo = null;
                this.ShallUnsubscribe?.Invoke(this);
                this.ShallUnsubscribe = null;
            }
        }

        internal bool IsValid()
        {
            return this.CoefficientsMEL.IsValid() && this.Coefficients.IsValid();
        }
    }
}
