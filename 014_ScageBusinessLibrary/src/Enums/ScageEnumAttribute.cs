namespace ScageBusinessLibrary.Enums
{
    /// <summary>
    /// Display label of an enum member (and an optional value that goes with it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ScageEnumAttribute : Attribute
    {
        public ScageEnumAttribute(string label, object value)
        {
            Label = label;
            Value = value;
        }

        public string Label { get; }

        public object Value { get; }
    }
}
