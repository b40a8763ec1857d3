using System;
using System.IO;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.SheetPile;

namespace ScageBusinessLibrary.Serialization
{
    /// <summary>
    /// Binary codec of what goes between the desktop program and the calculation kernel (and of
    /// the results kept in the .scr file). Each Serialize has its DeSerialize, which reads exactly
    /// what it wrote (see BinaryGraphCodec: little-endian, a flag before each reference, null
    /// allowed).
    /// </summary>
    public static class SerializationUtils
    {
        #region IRectangularDesignCalculationInput
        /// <summary>
        /// Input of the rectangular section calculator (service 0).
        /// </summary>
        public static void Serialize(IRectangularDesignCalculationInput value, BinaryWriter writer) => Write(value, writer);

        public static IRectangularDesignCalculationInput DeSerializeDesignCalculationInput(BinaryReader reader) => Read<IRectangularDesignCalculationInput>(reader);
        #endregion

        #region ICircularDesignCalculationInput
        /// <summary>
        /// Input of the circular section calculator (service 3).
        /// </summary>
        public static void Serialize(ICircularDesignCalculationInput value, BinaryWriter writer) => Write(value, writer);

        public static ICircularDesignCalculationInput DeSerializeCircularDesignCalculationInput(BinaryReader reader) => Read<ICircularDesignCalculationInput>(reader);
        #endregion

        #region ITSectionDesignCalculationInput
        /// <summary>
        /// Input of the T-section calculator (service 7).
        /// </summary>
        public static void Serialize(ITSectionDesignCalculationInput value, BinaryWriter writer) => Write(value, writer);

        public static ITSectionDesignCalculationInput DeSerializeTSectionDesignCalculationInput(BinaryReader reader) => Read<ITSectionDesignCalculationInput>(reader);
        #endregion

        #region ISteelSheetPileCalculationInput
        /// <summary>
        /// Input of the steel sheet pile calculation (service 8).
        /// </summary>
        public static void Serialize(ISteelSheetPileCalculationInput value, BinaryWriter writer) => Write(value, writer);

        public static ISteelSheetPileCalculationInput DeSerializeSteelSheetPileCalculationInput(BinaryReader reader) => Read<ISteelSheetPileCalculationInput>(reader);
        #endregion

        #region IModule1RectangularInput
        /// <summary>
        /// Input of module 1, rectangular (service 1).
        /// </summary>
        public static void Serialize(IModule1RectangularInput value, BinaryWriter writer) => Write(value, writer);

        public static IModule1RectangularInput DeSerializeModule1Input(BinaryReader reader) => Read<IModule1RectangularInput>(reader);
        #endregion

        #region IModule2RectangularInput
        /// <summary>
        /// Input of module 2, rectangular cage (service 2).
        /// </summary>
        public static void Serialize(IModule2RectangularInput value, BinaryWriter writer) => Write(value, writer);

        public static IModule2RectangularInput DeSerializeModule2Input(BinaryReader reader) => Read<IModule2RectangularInput>(reader);
        #endregion

        #region IModule1CircularInput
        /// <summary>
        /// Input of module 1, circular (service 4).
        /// </summary>
        public static void Serialize(IModule1CircularInput value, BinaryWriter writer) => Write(value, writer);

        public static IModule1CircularInput DeserializeModule1CircularInput(BinaryReader reader) => Read<IModule1CircularInput>(reader);
        #endregion

        #region IModule1CircularPreliminaryDesignInput
        /// <summary>
        /// Input of the pile preliminary design (service 5).
        /// </summary>
        public static void Serialize(IModule1CircularPreliminaryDesignInput value, BinaryWriter writer) => Write(value, writer);

        public static IModule1CircularPreliminaryDesignInput DeserializeModule1CircularPreliminaryDesignInput(BinaryReader reader) => Read<IModule1CircularPreliminaryDesignInput>(reader);
        #endregion

        #region IModule1CircularInteractionDiagramInput
        /// <summary>
        /// Input of the interaction diagram generator (service 6).
        /// </summary>
        public static void Serialize(IModule1CircularInteractionDiagramInput value, BinaryWriter writer) => Write(value, writer);

        public static IModule1CircularInteractionDiagramInput DeserializeModule1CircularInteractionDiagramInput(BinaryReader reader) => Read<IModule1CircularInteractionDiagramInput>(reader);
        #endregion

        #region ISectionResults
        /// <summary>
        /// Results of one rectangular or T section.
        /// </summary>
        public static void Serialize(ISectionResults value, BinaryWriter writer) => Write(value, writer);

        public static ISectionResults DeSerializeDesignRectangularSectionResults(BinaryReader reader) => Read<ISectionResults>(reader);
        #endregion

        #region IPhaseResult
        /// <summary>
        /// Results of one phase of module 1, rectangular.
        /// </summary>
        public static void Serialize(IPhaseResult value, BinaryWriter writer) => Write(value, writer);

        public static IPhaseResult DeSerializePhaseResult(BinaryReader reader) => Read<IPhaseResult>(reader);
        #endregion

        #region IRectangularCageResults
        /// <summary>
        /// Results of module 2 (rectangular cage).
        /// </summary>
        public static void Serialize(IRectangularCageResults value, BinaryWriter writer) => Write(value, writer);

        public static IRectangularCageResults DeSerializeCageResult(BinaryReader reader) => Read<IRectangularCageResults>(reader);
        #endregion

        #region IModule1CircularPreliminaryDesignResults
        /// <summary>
        /// Results of the pile preliminary design.
        /// </summary>
        public static void Serialize(IModule1CircularPreliminaryDesignResults value, BinaryWriter writer) => Write(value, writer);

        public static IModule1CircularPreliminaryDesignResults DeserializeModule1CircularPreliminaryDesignResults(BinaryReader reader) => Read<IModule1CircularPreliminaryDesignResults>(reader);
        #endregion

        #region IModule1CircularInteractionDiagramResults
        /// <summary>
        /// Results of the interaction diagram generator.
        /// </summary>
        public static void Serialize(IModule1CircularInteractionDiagramResults value, BinaryWriter writer) => Write(value, writer);

        public static IModule1CircularInteractionDiagramResults DeserializeModule1CircularInteractionDiagramResults(BinaryReader reader) => Read<IModule1CircularInteractionDiagramResults>(reader);
        #endregion

        #region ISteelSheetPileResults
        /// <summary>
        /// Results of one load case of the steel sheet pile calculation.
        /// </summary>
        public static void Serialize(ISteelSheetPileResults value, BinaryWriter writer) => Write(value, writer);

        public static ISteelSheetPileResults DeSerializeSteelSheetPileResults(BinaryReader reader) => Read<ISteelSheetPileResults>(reader);
        #endregion

        #region IModule1CircularResults
        /// <summary>
        /// Results of module 1, circular (service 4): cage results, then phase results.
        /// </summary>
        public static void Serialize(IModule1CircularResults value, BinaryWriter writer) => Write(value, writer);

        /// <param name="getCageResult">false to leave the cage results out of what is returned
        /// (they are read all the same)</param>
        public static IModule1CircularResults DeSerializeModule1CircularResults(BinaryReader reader, bool getCageResult)
        {
            var results = Read<IModule1CircularResults>(reader);
            if (results != null && !getCageResult)
            {
                results.CircularCageResults = null;
            }

            return results;
        }
        #endregion

        #region ICircularLoadSectionResult
        /// <summary>
        /// Results of one circular load section (service 3). The flags say whether the results
        /// of regular and inversed flexion, and the interaction diagrams, are written; the reader
        /// must be given the same flags.
        /// </summary>
        public static void Serialize(ICircularLoadSectionResult value, bool withFlexionDirections, bool withInteractionDiagrams, BinaryWriter writer)
        {
            var codec = NewCircularCodec(withInteractionDiagrams);
            writer.Write(value != null);
            if (value == null)
            {
                return;
            }

            codec.Write(writer, value.Loads, typeof(object));
            codec.Write(writer, value.UlsCircularResults, typeof(object));
            codec.Write(writer, value.SlsCircularResults, typeof(object));
            if (withFlexionDirections)
            {
                codec.Write(writer, value.UlsCircularResultsRegularFlexion, typeof(object));
                codec.Write(writer, value.SlsCircularResultsRegularFlexion, typeof(object));
                codec.Write(writer, value.UlsCircularResultsInversedFlexion, typeof(object));
                codec.Write(writer, value.SlsCircularResultsInversedFlexion, typeof(object));
            }
        }

        public static ICircularLoadSectionResult DeSerializeCircularLoadSectionResults(BinaryReader reader, bool withFlexionDirections, bool withInteractionDiagrams)
        {
            var codec = NewCircularCodec(withInteractionDiagrams);
            if (!reader.ReadBoolean())
            {
                return null;
            }

            var result = new CircularLoadSectionResult
            {
                Loads = (Loads.ICircularLoadsSection)codec.Read(reader, typeof(object)),
                UlsCircularResults = (ICircularResultsUls)codec.Read(reader, typeof(object)),
                SlsCircularResults = (ICircularResultsSls)codec.Read(reader, typeof(object))
            };
            if (withFlexionDirections)
            {
                result.UlsCircularResultsRegularFlexion = (ICircularResultsUls)codec.Read(reader, typeof(object));
                result.SlsCircularResultsRegularFlexion = (ICircularResultsSls)codec.Read(reader, typeof(object));
                result.UlsCircularResultsInversedFlexion = (ICircularResultsUls)codec.Read(reader, typeof(object));
                result.SlsCircularResultsInversedFlexion = (ICircularResultsSls)codec.Read(reader, typeof(object));
            }

            return result;
        }

        private static BinaryGraphCodec NewCircularCodec(bool withInteractionDiagrams) =>
            withInteractionDiagrams
                ? new BinaryGraphCodec()
                : new BinaryGraphCodec(t => typeof(IInteractionDiagramUls).IsAssignableFrom(t) || typeof(IInteractionDiagramSls).IsAssignableFrom(t));
        #endregion

        private static void Write(object value, BinaryWriter writer)
        {
            new BinaryGraphCodec().Write(writer, value, typeof(object));
        }

        private static T Read<T>(BinaryReader reader) where T : class
        {
            return (T)new BinaryGraphCodec().Read(reader, typeof(object));
        }
    }
}
