global using ScageBusinessLibrary.Results;
global using ScageBusinessLibrary.Results.Circular;
global using UnitsNet;
global using UnitsNet.Units;
global using XElement = System.Xml.Linq.XElement;
global using XAttribute = System.Xml.Linq.XAttribute;
