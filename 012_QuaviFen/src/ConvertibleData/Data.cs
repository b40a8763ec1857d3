using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace QuaviFen.ConvertibleData
{
    /// <summary>
    /// Type (unité) d'une donnée
    /// </summary>
    public enum EnumDataType
    {
        SansUnite,
        SansUnite2Decimales,
        SansUniteNonFormate,
        Entier,
        DistanceCote,
        PetiteDistance,
        AireCentimetres,
        Angle,
        CoefficientReaction,
        IncrementCoefficientReaction,
        Cohesion,
        IncrementCohesion,
        Effort,
        Moment,
        Inertie,
        ProduitInertie,
        Pression,
        PoidsLineique,
        PoidsSurfacique,
        PoidsVolumique,
        Raideur,
        RaideurEnRotation,
        Rigidite,
        RigiditeCylindrique,
        Temperature,
        ParVariationTemperature
    }

    /// <summary>
    /// Donnée numérique nommée, typée, éventuellement vide, avec ses messages d'erreur de validation.
    /// Sérialisée avec son nom et son type en attributs et le texte invariant de sa valeur (vide si la donnée est vide).
    /// </summary>
    public class Data : ITransposable
    {
        private double? _value;

        public Data()
        {
            ErrorMessages = new ErrorMessages();
        }

        public Data(Data other) : this()
        {
            CopyFrom(other);
        }

        public Data(string name, EnumDataType dataType, bool isVoid = true) : this()
        {
            Name = name;
            DataType = dataType;
            if (!isVoid) _value = 0d;
        }

        public Data(string name, double value, EnumDataType dataType, bool isVoid = false) : this()
        {
            Name = name;
            DataType = dataType;
            _value = value;
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("type")]
        public EnumDataType DataType { get; set; }

        /// <summary>
        /// Valeur de la donnée (0 si vide)
        /// </summary>
        [XmlIgnore]
        public double Value
        {
            get { return _value ?? 0d; }
            set { _value = value; }
        }

        /// <summary>
        /// Valeur sérialisée : texte invariant, vide si la donnée est vide
        /// </summary>
        [XmlText]
        public string ValueText
        {
            get { return _value.HasValue ? _value.Value.ToString("R", CultureInfo.InvariantCulture) : string.Empty; }
            set
            {
                double v;
                _value = !string.IsNullOrWhiteSpace(value) && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : (double?)null;
            }
        }

        [XmlIgnore]
        public bool IsVoid
        {
            get { return !_value.HasValue; }
            set { if (value) _value = null; else if (!_value.HasValue) _value = 0d; }
        }

        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        [XmlIgnore]
        public bool HasError { get { return ErrorMessages != null && ErrorMessages.HasError; } }

        [XmlIgnore]
        public bool IsValid { get { return !IsVoid && !HasError && !double.IsNaN(Value); } }

        [XmlIgnore]
        public string DisplayValue { get { return IsVoid ? string.Empty : Value.ToString(UnitConverter.GetFormat(DataType), CultureInfo.CurrentCulture); } }

        [XmlIgnore]
        public string DisplayValueAndUnit { get { return IsVoid ? string.Empty : (DisplayValue + " " + UnitConverter.GetUnit(DataType)).TrimEnd(); } }

        [XmlIgnore]
        public string DisplayUnitAndValue { get { return string.Format("{0} = {1}", Name, DisplayValueAndUnit); } }

        public bool IsNullOrVoid()
        {
            return IsVoid;
        }

        /// <summary>
        /// Même valeur (les deux vides, ou égales)
        /// </summary>
        public bool IsSameValue(Data other)
        {
            return other != null && IsVoid == other.IsVoid && (IsVoid || Value == other.Value);
        }

        /// <summary>
        /// Texte saisi par l'utilisateur (non enregistré)
        /// </summary>
        [XmlIgnore]
        public string InputString { get; set; }

        [XmlIgnore]
        public bool HasErrors { get { return HasError; } }

        /// <summary>
        /// Nom du type de donnée (clé des libellés d'unités)
        /// </summary>
        [XmlIgnore]
        public string DataTypeName { get { return DataType.ToString(); } }

        /// <summary>
        /// Donnée exprimée par mètre linéaire d'écran
        /// </summary>
        [XmlIgnore]
        public bool IsPerLinearUnitData { get; set; }

        /// <summary>
        /// Enregistre un texte saisi : nombre (culture courante, sinon invariante), ou vide
        /// </summary>
        public void SaveInputValue(string input)
        {
            InputString = input;
            double v;
            if (string.IsNullOrWhiteSpace(input))
                _value = null;
            else if (double.TryParse(input, NumberStyles.Float, CultureInfo.CurrentCulture, out v) || double.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                _value = v;
            else
                _value = double.NaN;
        }

        public void CopyFrom(Data other)
        {
            if (other == null) return;
            Name = other.Name;
            DataType = other.DataType;
            _value = other._value;
        }

        /// <summary>
        /// Passage cotes / profondeurs : une cote z devient refValue - z
        /// </summary>
        public void Transpose(double refValue)
        {
            if (_value.HasValue) _value = refValue - _value.Value;
        }

        public override string ToString()
        {
            return DisplayValue;
        }
    }

    /// <summary>
    /// Unités et formats d'affichage des types de données
    /// </summary>
    /// <summary>
    /// Système d'unités d'affichage
    /// </summary>
    public enum EnumUnitSystem
    {
        International
    }

    public static class UnitConverter
    {
        public static EnumUnitSystem ActiveUnitSystem { get; set; } = EnumUnitSystem.International;

        public static string GetUnit(EnumDataType dataType)
        {
            switch (dataType)
            {
                case EnumDataType.DistanceCote: return "m";
                case EnumDataType.PetiteDistance: return "cm";
                case EnumDataType.AireCentimetres: return "cm²";
                case EnumDataType.Angle: return "°";
                case EnumDataType.CoefficientReaction: return "kN/m³";
                case EnumDataType.IncrementCoefficientReaction: return "kN/m⁴";
                case EnumDataType.Cohesion: return "kPa";
                case EnumDataType.IncrementCohesion: return "kPa/m";
                case EnumDataType.Effort: return "kN";
                case EnumDataType.Moment: return "kN.m";
                case EnumDataType.Inertie: return "m⁴";
                case EnumDataType.ProduitInertie: return "kN.m²";
                case EnumDataType.Pression: return "kPa";
                case EnumDataType.PoidsLineique: return "kN/m";
                case EnumDataType.PoidsSurfacique: return "kN/m²";
                case EnumDataType.PoidsVolumique: return "kN/m³";
                case EnumDataType.Raideur: return "kN/m";
                case EnumDataType.RaideurEnRotation: return "kN.m/rad";
                case EnumDataType.Rigidite: return "kN/m";
                case EnumDataType.RigiditeCylindrique: return "kN/m²";
                case EnumDataType.Temperature: return "°C";
                case EnumDataType.ParVariationTemperature: return "/°C";
                default: return string.Empty;
            }
        }

        public static string GetFormat(EnumDataType dataType)
        {
            switch (dataType)
            {
                case EnumDataType.Entier: return "0";
                case EnumDataType.SansUniteNonFormate: return "G";
                case EnumDataType.SansUnite2Decimales: return "0.00";
                default: return "0.###";
            }
        }
    }

    /// <summary>
    /// Outils de contrôle et d'initialisation des données
    /// </summary>
    public static class DataHelper
    {
        public static bool IsNullOrVoid(this Data data)
        {
            return data == null || data.IsVoid;
        }

        public static Data CheckDataFormat(this Data data, ErrorMessages errors)
        {
            return CheckDataFormat(data, errors, null);
        }

        public static Data GetInitializedData(this Data data, string name, double value, EnumDataType dataType)
        {
            return GetInitializedData(data, name, value, dataType, false);
        }

        /// <summary>
        /// Contrôle du format d'une donnée : renvoie une copie valide, ou une donnée vide (erreur ajoutée) si la valeur n'est pas un nombre
        /// </summary>
        public static Data CheckDataFormat(Data data, ErrorMessages errors = null, string message = null)
        {
            Data result = new Data();
            if (data == null) return result;
            result.CopyFrom(data);
            if (!data.IsVoid && (double.IsNaN(data.Value) || double.IsInfinity(data.Value)))
            {
                result.IsVoid = true;
                string msg = string.IsNullOrEmpty(message) ? "Data.FormatError" : message;
                data.ErrorMessages.Add(msg);
                if (errors != null) errors.Add(msg);
            }
            return result;
        }

        /// <summary>
        /// Contrôle de base : la donnée doit être renseignée et numérique
        /// </summary>
        public static bool DataBasicCheckIntegrity(Data data, ErrorMessages errors = null, string message = null)
        {
            Data checkedData = CheckDataFormat(data, errors, message);
            if (checkedData.IsNullOrVoid())
            {
                if (data != null && data.IsVoid && errors != null) errors.Add(string.IsNullOrEmpty(message) ? "Data.Void" : message);
                return false;
            }
            data.CopyFrom(checkedData);
            return true;
        }

        /// <summary>
        /// Renvoie la donnée existante complétée de son nom et type, ou une nouvelle donnée
        /// </summary>
        public static Data GetInitializedData(this Data data, string name, EnumDataType dataType, bool isVoid = true, bool isMandatoryUiInformation = true)
        {
            if (data == null) return new Data(name, dataType, isVoid);
            data.Name = name;
            data.DataType = dataType;
            return data;
        }

        public static Data GetInitializedData(Data data, string name, double value, EnumDataType dataType, bool isVoid = false)
        {
            if (data == null) return new Data(name, value, dataType, isVoid);
            data.Name = name;
            data.DataType = dataType;
            return data;
        }

        /// <summary>
        /// Renvoie la plus petite (ou la plus grande) des deux données renseignées
        /// </summary>
        public static Data GetMinOrMaxData(Data data1, Data data2, bool max)
        {
            if (data1.IsNullOrVoid()) return data2;
            if (data2.IsNullOrVoid()) return data1;
            return (data1.Value > data2.Value) == max ? data1 : data2;
        }
    }

    /// <summary>
    /// Libellés des unités des types de données
    /// </summary>
    public class ProgramDataTypes
    {
        private static ProgramDataTypes _instance;

        public static ProgramDataTypes Instance { get { return _instance ?? (_instance = new ProgramDataTypes()); } }

        public string GetUnitLabel(string dataTypeName, EnumUnitSystem unitSystem, bool perLinearUnit)
        {
            EnumDataType dataType;
            string unit = System.Enum.TryParse(dataTypeName, out dataType) ? UnitConverter.GetUnit(dataType) : string.Empty;
            return perLinearUnit && unit.Length > 0 ? unit + "/ml" : unit;
        }
    }

    /// <summary>
    /// Ligne de données importée (tableur) permettant d'initialiser une action
    /// </summary>
    public interface IDataLineDescriptor
    {
        /// <summary>
        /// Mot clé de la ligne (ex. "#PoseBlind")
        /// </summary>
        string MotCle { get; }

        /// <summary>
        /// Paramètre n (à partir de 1) tel qu'écrit
        /// </summary>
        string Parametres(int index);

        /// <summary>
        /// Paramètre n converti dans l'unité du type de donnée
        /// </summary>
        double ParametreValueConverted(int index, EnumDataType dataType);

        /// <summary>
        /// Paramètres concaténés
        /// </summary>
        string ParametresConcat();
    }
}
