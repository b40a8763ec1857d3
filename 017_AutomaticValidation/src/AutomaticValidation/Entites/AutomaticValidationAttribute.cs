/*
 * Marks a property for comparison; MandatoryMethod can name a bool property that switches it on.
 */
using System;

namespace AutomaticValidation.Entites
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AutomaticValidationAttribute : Attribute
    {
        public string MandatoryMethod { get; set; }
    }
}
