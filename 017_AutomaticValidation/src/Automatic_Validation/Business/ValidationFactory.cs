/*
 * Walks a reference object and a current object of the same shape in parallel, using reflection
 * over properties marked with AutomaticValidationAttribute. CreateCase adds a new CaseValidation
 * to the project and stores it in a static field. Every leaf result found during the recursive
 * walk is appended to that stored case. Collections are paired element by element by index and
 * nested objects are descended into. Leaves are converted by GetDouble and scored by
 * CompareValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutomaticValidation.Entites;
using System.Collections;
using System.Reflection;
using UnitsNet;

namespace Automatic_Validation.Business
{
    public static class ValidationFactory
    {
        /// <summary>
        /// Read at every level of the recursion; it is replaced on each CreateCase call.
        /// </summary>
        private static CaseValidation _caseValidation;

        public static void CreateCase<T>(ProjectValidation project, string caseName, T reference, T current) where T : class
        {
            _caseValidation = new CaseValidation(){Name = caseName };
            project.Cases.Add(_caseValidation);
            // All public properties of T are passed here; unmarked ones are filtered out inside
            // the loop.
            EnumerateProperties(typeof(T).GetProperties(), reference, current);
        }

        /// <summary>
        /// baseName builds up the path of parent property names, each prefixed with a space, so a
        /// leaf Thickness under Items is named " Items Thickness".
        /// </summary>
        private static void EnumerateProperties<T>(IEnumerable<PropertyInfo> properties, T reference, T current, string baseName = "")
        {
            foreach (var prop in properties)
            {
                if (Attribute.IsDefined(prop, typeof(AutomaticValidationAttribute)))
                {
                    var validationProperty = Attribute.GetCustomAttribute(prop, typeof(AutomaticValidationAttribute));
                    bool isValide = true;

                    if (validationProperty != null)
                    {
                        if(validationProperty is AutomaticValidationAttribute avAttribute && !string.IsNullOrEmpty(avAttribute.MandatoryMethod))
                        {
                            // The gate is read from the reference object, or from the current one
                            // when the reference is null; a missing gate property makes this throw.
                            isValide = (bool)prop.DeclaringType
                                .GetProperty(avAttribute.MandatoryMethod)
                                .GetValue(reference != null ? reference : current, null);
                        }
                    }
                    
                    if (isValide)
                    {
                        // This is null when the object is null or is not of the property's
                        // declaring type. That happens when elements at the same index have
                        // different types, and the other side is then compared against null.
                        object referenceProp = reference == null || !prop.DeclaringType.IsInstanceOfType(reference) ? null : prop.GetValue(reference);
                        object currentProp = current == null || !prop.DeclaringType.IsInstanceOfType(current) ? null : prop.GetValue(current);

                        if (referenceProp != null || currentProp != null)
                        {
                            if (IsCollection(prop.PropertyType))
                            {
                                // Both values must implement IList for these casts. The loop
                                // follows the reference list's length, so extra current elements
                                // are ignored and a null reference list records nothing.
                                var refsValue = (IList)referenceProp;
                                var currentsValue = (IList)currentProp;

                                for (int i = 0; refsValue != null && i < refsValue.Count; i++)
                                {
                                    var refSubProperty = refsValue[i];
                                    var currentSubProperty = currentsValue != null && i < currentsValue.Count ? currentsValue[i] : null;
                                    if (refSubProperty == null && currentSubProperty == null) continue;

                                    // The index is not part of the path, so every element of one
                                    // list produces entries with the same names.
                                    EnumerateProperties(GetSubProperties((refSubProperty ?? currentSubProperty).GetType()), refSubProperty, currentSubProperty, baseName + $" {prop.Name}");
                                }
                            } else if(prop.PropertyType.IsClass || prop.PropertyType.IsInterface)
                            {
                                // Only marked properties of the declared type are walked. A string
                                // property lands here and records nothing, because string has no
                                // marked properties.
                                EnumerateProperties(prop.PropertyType.GetProperties()
                                        .Where(p => Attribute.IsDefined(p, typeof(AutomaticValidationAttribute))),
                                    referenceProp, currentProp, baseName + $" {prop.Name}");
                            }
                            else
                            {
                                var referenceDouble = GetDouble(referenceProp);
                                var currentDouble = GetDouble(currentProp);
                                // A result of -1 means both sides are NaN or both are infinite; no
                                // entry is added.
                                var error = CompareValues(referenceDouble, currentDouble);
                                if (error != -1)
                                {
                                    // A null side prints as an empty string, because a nullable
                                    // double without a value formats as empty.
                                    _caseValidation.Values.Add(new ValueValidation()
                                    {
                                        Name = baseName + $" {prop.Name}",
                                        Current = currentDouble.ToString(),
                                        Reference = referenceDouble.ToString(),
                                        Error = error,
                                        Status = error == 0 ? EnumValid.Ok : EnumValid.Nok
                                    });
                                }                        
                            }
                        }

                    }
                    
                }
            }
        }

        /// <summary>
        /// Returns 0 when the values differ by at most double.Epsilon or when either side is null.
        /// Returns 100 when only one side is NaN or only one is infinite, and -1 when both are NaN
        /// or both are infinite. Otherwise it returns the absolute value of 100 times reference
        /// divided by current: reference 2 and current 4 give 50, and a current of 0 against a
        /// nonzero reference gives infinity.
        /// </summary>
        private static double CompareValues(double? referenceDouble, double? currentDouble)
        {
            double ret = 0;

            if (referenceDouble != null && currentDouble != null)
            {
                if (double.IsNaN((double)currentDouble) && !double.IsNaN((double)referenceDouble) ||
                    (!double.IsNaN((double)currentDouble) && double.IsNaN((double)referenceDouble) ||
                     double.IsInfinity((double)currentDouble) && !double.IsInfinity((double)referenceDouble) ||
                     !double.IsInfinity((double)currentDouble) && double.IsInfinity((double)referenceDouble)))
                {
                    ret = 100;
                } 
                else if (double.IsNaN((double)referenceDouble) && double.IsNaN((double)currentDouble) ||
                         double.IsInfinity((double)currentDouble) && double.IsInfinity((double)referenceDouble))
                {
                    ret = -1;
                } 
                else if (Math.Abs((double)referenceDouble - (double)currentDouble) > double.Epsilon)
                {
                    ret = Math.Abs(100.0 * (double)referenceDouble / (double)currentDouble);
                }
            }

            return ret;

        }

        /// <summary>
        /// Converts a leaf value to a double in fixed units: megapascals, kilonewtons, square
        /// metres, metres, or 1/0 for bool. Any other type, including int, gives null.
        /// </summary>
        private static double? GetDouble(dynamic value)
        {
            if (value == null) return null;
            if (value is double) return value;
            if (value is Pressure pressure) return pressure.Megapascals;
            if (value is Force force) return force.Kilonewtons;
            if (value is bool boolValue) return boolValue ? 1 : 0;
            if (value is Area area) return area.SquareMeters;
            if(value is Length length) return length.Meters;
            return null;
        }

        /// <summary>
        /// Interface properties are used only when the type itself has no marked properties; their
        /// DeclaringType is then the interface.
        /// </summary>
        private static PropertyInfo[] GetSubProperties(Type type)
        {
            var list = type.GetProperties()
                .Where(p => Attribute.IsDefined(p, typeof(AutomaticValidationAttribute))).ToList(); 
            
            // If no properties were found, search the interfaces
            if(!list.Any())
            {
                foreach (var interfaceType in type.GetInterfaces())
                {
                    foreach (var propInterface in interfaceType.GetTypeInfo().DeclaredProperties
                        .Where(prop => Attribute.IsDefined(prop, typeof(AutomaticValidationAttribute))))
                    {
                        list.Add(propInterface);
                    }
                }
            }                      

            return list.ToArray();
        }

        /// <summary>
        /// Any IEnumerable counts except string, which would otherwise be split into its
        /// characters.
        /// </summary>
        private static bool IsCollection(Type type) =>
            typeof(IEnumerable).IsAssignableFrom(type) &&
            type != typeof(string);
    }
}
