/*
 * Holds a static registry that maps each serialized business type to one shared serializer
 * instance. It also holds extension methods that run a serializer against a file, a string or a
 * writer, and the serializer for SLS circular section results. GetSerializerProxy looks a
 * serializer up by the static type argument, stores the object in its Value and returns it;
 * serializers use this to hand nested objects to one another. The file and string readers move an
 * XmlReader to the root element and call ReadXml, logging and swallowing XML syntax errors.
 * SlsCircularResultsSerializer writes stresses and positions as attributes and reads them back
 * from a SlsCircularResults child, chaining into the crack side and interaction diagram
 * serializers.
 */
namespace Providers.Files
{
    using CommonServiceLocator;
    using global::Providers.Module2;
    using ScageBusinessLibrary;
    using ScageBusinessLibrary.Cases;
    using ScageBusinessLibrary.CalcParameters;
    using ScageBusinessLibrary.CircularCage;
    using ScageBusinessLibrary.Loads;
    using ScageBusinessLibrary.Options;
    using ScageBusinessLibrary.Phasage;
    using ScageBusinessLibrary.PreliminaryDesign;
    using ScageBusinessLibrary.Print;
    using ScageBusinessLibrary.Results;
    using ScageBusinessLibrary.Results.Circular;
    using ScageBusinessLibrary.RectangularCage;
    using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
    using ScageBusinessLibrary.Shared;
    using ScageBusinessLibrary.Wall;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Xml.XPath;

    /// <summary>
    /// Classe de <![CDATA[Factory de sérializer]]>
    /// </summary>
    public static class SerializerExtensions
    {
        #region Fields

        /// <summary>
        /// Collection des serializeurs par type sérialisé
        /// </summary>
        private static readonly IDictionary<Type, object> _serializers = new Dictionary<Type, object>
            {
                { typeof(IScageProject), new ProjectSerializer() },
                { typeof(IProjectInfos), new ProjectInfosSerializer() },
                { typeof(IWallMaterial), new WallMaterialSerializer() },
                { typeof(IPhasage), new PhasageSerializer() },
                { typeof(IPhaseSource), new PhaseSourceSerializer() },
                { typeof(IFoxtaVariant), new FoxtaVariantSerializer() },
                { typeof(IUlsFoxtaPhaseSourceConfig), new UlsFoxtaPhaseSourceConfigSerializer() },
                { typeof(ISlsFoxtaPhaseSourceConfig), new SlsFoxtaPhaseSourceConfigSerializer() },
                { typeof(IPhase), new PhaseSerializer() },
                { typeof(IEnvelope), new EnvelopeSerializer() },
                { typeof(ILoadsSection), new LoadsSectionSerializer() },
                { typeof(ICircularLoadsSection), new CircularLoadsSectionSerializer() },
                { typeof(ICircularTorsor), new CircularTorsorSerializer() },
                { typeof(ISteelSectionsSet), new SteelSectionsSetSerializer() },
                { typeof(ILoadsSectionResults), new LoadsSectionResultSerializer() },
                { typeof(ICircularLoadSectionResult), new CircularLoadsSectionResultSerializer() },
                { typeof(ICircularResultsUls), new UlsCircularResultsSerializer() },
                { typeof(ICircularResultsSls), new SlsCircularResultsSerializer() },
                { typeof(ISlsCrackSideResults), new SlsCrackSideResultsSerializer() },
                { typeof(IShearResultsUls), new UlsShearResultsSerializer() },
                { typeof(IInteractionDiagramUls), new UlsInteractionDiagramSerializer() },
                { typeof(IInteractionDiagramSegment), new InteractionDiagramSegmentSerializer() },
                { typeof(IInteractionDiagramSls), new SlsInteractionDiagramSerializer() },
                { typeof(IConcrete), new ConcreteSerializer() },
                { typeof(IConcreteDesignParameters), new ConcreteDesignParametersSerializer() },
                { typeof(ISteel), new SteelSerializer() },
                { typeof(IOptionFile), new OptionFileSerializer() },
                { typeof(IReinforcedConcreteCalculator), new ReinforcedConcreteCalculatorSerializer() },
                { typeof(ICalculationParameters), new CalculationParametersSerializer() },
                { typeof(IRectangularSectionGeometry), new RectangularSectionGeometrySerializer() },
                { typeof(ITSectionGeometry), new TSectionGeometrySerializer() },
                { typeof(ICircularSectionGeometry), new CircularSectionGeometrySerializer() },
                { typeof(ICircularLongitudinalBar), new CircularLongitudinalBarSerializer() },
                { typeof(ICircularLongitudinalBarWizard), new CircularLongitudinalBarWizardSerializer() },
                { typeof(ITorsor), new LoadsSerializer() },
                { typeof(IPositionedBarType), new PositionedBarTypeSerializer() },
                { typeof(ISectionCalculationParameters), new DesignParametersSerializer() },
                { typeof(ICircularDesignParameters), new CircularDesignParametersSerializer() },
                { typeof(IScageFile), new ScageFileSerializer() },
                { typeof(IScageCase), new ScageScenarioSerializer() },
                { typeof(IRectangularCage), new ScageRectangularCageSerializer() },
                { typeof(ICircularCage), new ScageCircularCageSerializer() },
                { typeof(ICageProperties), new CagePropertiesSerializer() },
                { typeof(ICircularCageProperties), new CircularCagePropertiesSerializer() },
                { typeof(IBarGroupPosition), new ScageBarGroupPositionSerializer() },
                { typeof(IRectangularCageElement), new ScageRectangularCageElementSerializer() },
                { typeof(ICircularCageElement), new ScageCircularCageElementSerializer() },
                { typeof(IRectangularTransversalZone), new ScageRectangularTransversalZoneSerializer() },
                { typeof(ICircularTransversalZone), new CircularTransversalZoneSerializer() },
                { typeof(IRing), new RingSerializer() },
                { typeof(IRectangularLongitudinalBar), new RectangularLongitudinalBarSerializer() },
                { typeof(ICrackOpeningInputParameters), new CrackOpeningInputParametersSerializer() },
                { typeof(ICircularPreliminaryDesign), new CircularPreliminaryDesignSerializer() },
                { typeof(ICircularPreliminaryDesignResearchParameters), new CircularPreliminaryDesignResearchParametersSerializer() },
                { typeof(ICircularTorsorPreliminaryDesign), new CircularTorsorPreliminaryDesignSerializer() },
                { typeof(IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters), new InteractionDiagramGeneratorCircularPreliminaryDesignResearchParametersSerializer() },
                { typeof(IPrintParameters), new PrintParametersSerializer() },
                { typeof(IPhaseResult), new PhaseResultSerializer() },
                { typeof(IRectangularCageResults), new RectangularCageResultSerializer() },
                { typeof(ScageBusinessLibrary.Validation.ScientificReferential), new Validation.ScientificReferentialSerializer() },
            };

        #endregion Fields

        #region Methods

        /// <summary>
        /// TInstanceType appears only in the constraints, which C# does not use for inference, so
        /// callers must name both type arguments or use the one-argument overload.
        /// </summary>
        public static void DeserializeFromFile<TProxyType, TInstanceType>(this TProxyType proxy, string filename)
            where TProxyType : ISerializerProxy<TInstanceType>
            where TInstanceType : class
        {
            // The reader is created outside the try, so a missing or unreadable file raises its
            // exception to the caller instead of being logged.
            using (XmlReader reader = XmlReader.Create(filename))
            {
                try
                {
                    // MoveToContent skips the XML declaration, comments and whitespace so ReadXml
                    // starts positioned on the root element.
                    reader.MoveToContent();
                    proxy.ReadXml(reader);
                }
                catch (XmlException error)
                {
                    // Only XmlException is caught: malformed XML is logged with its message and
                    // stack trace, and the method returns normally, so the caller gets no sign of
                    // the failure; any other exception, such as NotSupportedException from a
                    // ReadXml that is not implemented, propagates.
                    ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>().Error(error.Message + ": " + error.StackTrace);
                }
            }
        }

        public static void DeserializeFromString<TProxyType, TInstanceType>(this TProxyType proxy, string content)
            where TProxyType : ISerializerProxy<TInstanceType>
            where TInstanceType : class
        {
            // Same flow as DeserializeFromFile over in-memory text; a null content makes the
            // StringReader constructor throw ArgumentNullException before the try is reached.
            using (XmlReader reader = XmlReader.Create(new StringReader(content)))
            {
                try
                {
                    reader.MoveToContent();
                    proxy.ReadXml(reader);
                }
                catch (XmlException error)
                {
                    // As in the file variant, XML syntax errors are logged through the locator's
                    // logger service and not rethrown.
                    ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>().Error(error.Message + ": " + error.StackTrace);
                }
            }
        }


        public static void Serialize<TProxyType, TInstanceType>(this TProxyType proxy, string filename)
            where TProxyType : ISerializerProxy<TInstanceType>
            where TInstanceType : class
        {
            // Entitize writes line breaks inside attribute values as character references, so
            // multi-line text survives reloading instead of being normalized to spaces by the
            // parser; the four-space indent only affects layout.
            var settings = new XmlWriterSettings { Indent = true, IndentChars = "    ", NewLineHandling = NewLineHandling.Entitize };
            // XmlWriter.Create creates or overwrites the file, and disposing the writer flushes
            // and closes it, so the file is complete only once the using block ends.
            using (var stream = XmlWriter.Create(filename, settings))
            {
                // No root element is written here, so the proxy passed in must open an element
                // before writing any attribute, or XmlWriter throws.
                proxy.WriteXml(stream);
            }
        }

        /// <summary>
        /// Same as Serialize, with the instance type taken from the proxy.
        /// </summary>
        public static void Serialize<TInstanceType>(this ISerializerProxy<TInstanceType> proxy, string filename)
            where TInstanceType : class
        {
            // Forwards with both type arguments filled from the proxy's own interface type, which
            // the compiler can infer here.
            proxy.Serialize<ISerializerProxy<TInstanceType>, TInstanceType>(filename);
        }

        /// <summary>
        /// Same as DeserializeFromFile, with the instance type taken from the proxy.
        /// </summary>
        public static void DeserializeFromFile<TInstanceType>(this ISerializerProxy<TInstanceType> proxy, string filename)
            where TInstanceType : class
        {
            // Forwards in the same way as the Serialize overload, so callers can write
            // proxy.DeserializeFromFile(path) without type arguments.
            proxy.DeserializeFromFile<ISerializerProxy<TInstanceType>, TInstanceType>(filename);
        }

        /// <summary>
        /// Récupération du serializeur d'une classe passée en paramètre
        /// </summary>
        /// <typeparam name="T">Type du paramètre qui sera sérialisée</typeparam>
        /// <param name="toSerialize">Instance à sérialiser</param>
        /// <returns>Le SerializerProxy correspondant se retrouve paramétré</returns>
        public static ISerializerProxy<T> GetSerializerProxy<T>(this T toSerialize) where T : class
        {
            // Lookup uses the static type T, not the runtime type: a variable declared as a
            // concrete class misses the interface key and throws KeyNotFoundException carrying
            // that class name, so callers here pass the interface explicitly, as in
            // GetSerializerProxy<IScageProject>(). A new serializable type needs its own entry in
            // _serializers, and each key may appear only once, since a duplicate in the
            // initializer makes the static class fail to initialize.
            if (!_serializers.Keys.Contains(typeof(T)))
            {
                throw new KeyNotFoundException(typeof(T).Name);
            }
            // The registered instance is shared, so every request for the same T returns the same
            // object with its Value overwritten, and a proxy must finish its work before another
            // request for that T replaces Value. The cast throws InvalidCastException if a
            // registered serializer does not implement ISerializerProxy<T>.
            ISerializerProxy<T> result = ((ISerializerProxy<T>)_serializers[typeof(T)]);
            result.Value = toSerialize;
            return result;
        }
        #endregion Methods
    }

    /// <summary>
    /// Sérialiser SLS des résultats de calculs de section circulaire
    /// </summary>
    public class SlsCircularResultsSerializer : ISerializerProxy<ICircularResultsSls>, IXmlSerializable
    {
        #region Properties

        /// <summary>
        /// Valeur au niveau de l'interface
        /// </summary>
        public ICircularResultsSls Value { get; set; }

        #endregion Properties

        #region Methods

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// All values become attributes on the caller's current element, converted to fixed units:
        /// kilonewton-metres for moments, kilonewtons for force, megapascals for stresses and
        /// metres for positions, each as an invariant-culture number.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("AllowableBending", Value.AllowableBending.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            // A plain ratio with no unit conversion, written and read as a bare double.
            writer.WriteAttributeString("MobilizationRateOfBendingStrength", Value.MobilizationRateOfBendingStrength.ToString(CultureInfo.InvariantCulture));
            // Each tuple is split into numbered attributes: TorsorPosition1 and TorsorPosition2
            // hold Item1 and Item2 in metres, and EquivalentTorsor1 and EquivalentTorsor2 hold the
            // force in kN and the moment in kN·m.
            writer.WriteAttributeString("TorsorPosition1", Value.TorsorPosition.Item1.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("TorsorPosition2", Value.TorsorPosition.Item2.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("EquivalentTorsor1", Value.EquivalentTorsor.Item1.Kilonewtons.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("EquivalentTorsor2", Value.EquivalentTorsor.Item2.KilonewtonMeters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("ConcreteStress", Value.ConcreteStress.Megapascals.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("ConcreteStressPosition", Value.ConcreteStressPosition.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("LowerStress", Value.LowerStress.Megapascals.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("LowerStressLevel", Value.LowerStressLevel.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SteelStress", Value.SteelStress.Megapascals.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SteelStressPosition", Value.SteelStressPosition.Meters.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SteelHomogenizedStress", Value.SteelHomogenizedStress.Megapascals.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SteelHomogenizedAllowableStress", Value.SteelHomogenizedAllowableStress.Megapascals.ToString(CultureInfo.InvariantCulture));

            // The crack side serializer is called before the SlsInteractionDiagram element is
            // opened, so anything it writes belongs to the current element; on read, a
            // CrackOpening attribute there stands in for IsThereSlsCrackSideResults.
            if (Value.IsThereSlsCrackSideResults)
            { 
                Value.SlsCrackSideResults.GetSerializerProxy<ISlsCrackSideResults>().WriteXml(writer);
            }

            // The interaction diagram is written every time, wrapped in its own element, whether
            // or not crack side results exist.
            writer.WriteStartElement("SlsInteractionDiagram");
            Value.SlsInteractionDiagram.GetSerializerProxy<IInteractionDiagramSls>().WriteXml(writer);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            // Reading from an XmlReader is not supported; this serializer is filled through
            // ContinueDeserialization.
            throw new NotSupportedException();
        }

        public void ContinueDeserialization(XElement fromItem)
        {
            // fromItem is the parent element, and the values come from its SlsCircularResults
            // child; a parent without that child leaves Value untouched.
            var fromData = fromItem.XPathSelectElement("SlsCircularResults");
            if (fromData == null)
            {
                return;
            }
            // Every attribute falls back to the current value, so a missing LowerStress keeps
            // Value.LowerStress; AllowableBending="12.5" becomes a torque of 12.5 kN·m.
            Value.AllowableBending = UnitsNet.Torque.FromKilonewtonMeters(fromData.DoubleAttributeValue("AllowableBending", Value.AllowableBending.KilonewtonMeters));
            Value.MobilizationRateOfBendingStrength = fromData.DoubleAttributeValue("MobilizationRateOfBendingStrength", Value.MobilizationRateOfBendingStrength);
            // A new tuple is built each time from two separate attributes; if only TorsorPosition2
            // is missing, Item1 takes the stored value and Item2 keeps the old Item2 in metres.
            Value.TorsorPosition = new Tuple<UnitsNet.Length, UnitsNet.Length>(UnitsNet.Length.FromMeters(fromData.DoubleAttributeValue("TorsorPosition1", Value.TorsorPosition.Item1.Meters)), UnitsNet.Length.FromMeters(fromData.DoubleAttributeValue("TorsorPosition2", Value.TorsorPosition.Item2.Meters)));
            Value.EquivalentTorsor = new Tuple<UnitsNet.Force, UnitsNet.Torque>(UnitsNet.Force.FromKilonewtons(fromData.DoubleAttributeValue("EquivalentTorsor1", Value.EquivalentTorsor.Item1.Kilonewtons)), UnitsNet.Torque.FromKilonewtonMeters(fromData.DoubleAttributeValue("EquivalentTorsor2", Value.EquivalentTorsor.Item2.KilonewtonMeters)));
            Value.ConcreteStress = UnitsNet.Pressure.FromMegapascals(fromData.DoubleAttributeValue("ConcreteStress", Value.ConcreteStress.Megapascals));
            Value.ConcreteStressPosition = UnitsNet.Length.FromMeters(fromData.DoubleAttributeValue("ConcreteStressPosition", Value.ConcreteStressPosition.Meters));
            Value.LowerStress = UnitsNet.Pressure.FromMegapascals(fromData.DoubleAttributeValue("LowerStress", Value.LowerStress.Megapascals));
            Value.LowerStressLevel = UnitsNet.Length.FromMeters(fromData.DoubleAttributeValue("LowerStressLevel", Value.LowerStressLevel.Meters));
            Value.SteelStress = UnitsNet.Pressure.FromMegapascals(fromData.DoubleAttributeValue("SteelStress", Value.SteelStress.Megapascals));
            Value.SteelStressPosition = UnitsNet.Length.FromMeters(fromData.DoubleAttributeValue("SteelStressPosition", Value.SteelStressPosition.Meters));
            Value.SteelHomogenizedStress = UnitsNet.Pressure.FromMegapascals(fromData.DoubleAttributeValue("SteelHomogenizedStress", Value.SteelHomogenizedStress.Megapascals));
            Value.SteelHomogenizedAllowableStress = UnitsNet.Pressure.FromMegapascals(fromData.DoubleAttributeValue("SteelHomogenizedAllowableStress", Value.SteelHomogenizedAllowableStress.Megapascals));
            // The crack side results and the interaction diagram receive the parent fromItem, not
            // fromData, so their serializers locate their own child elements. Crack side results
            // exist only where a crack opening was written.
            if (fromData.Attribute("CrackOpening") != null)
            {
                // The flag is only ever set here, never cleared: without a CrackOpening attribute,
                // IsThereSlsCrackSideResults keeps whatever value it already had.
                Value.IsThereSlsCrackSideResults = true;
                // An existing crack side results object is reused and filled in place; a new one
                // is created only when none is set.
                Value.SlsCrackSideResults ??= new ScageBusinessLibrary.Results.Design.Sls.Crack.SlsCrackSideResults();
                Value.SlsCrackSideResults.GetSerializerProxy<ISlsCrackSideResults>().ContinueDeserialization(fromItem);
            }
            // The diagram is read every time and into the existing SlsInteractionDiagram object,
            // which, unlike the crack side results, is not created here.
            Value.SlsInteractionDiagram.GetSerializerProxy<IInteractionDiagramSls>().ContinueDeserialization(fromItem);
        }
        #endregion Methods
    }
}
