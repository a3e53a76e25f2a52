namespace CymeRel.Common
{
    /// <summary>
    /// A value type wrapping a string setting, implicitly convertible to and from string
    /// </summary>
    public readonly struct EncryptedString
    {
        /// <summary>
        /// Holds the string exactly as given; nothing here transforms it.
        /// </summary>
        private readonly string _value;

        public EncryptedString(string value)
        {
            _value = value;
        }

        /// <summary>
        /// The conversions both ways let the type stand in for plain strings in settings code.
        /// </summary>
        public static implicit operator EncryptedString(string value)
        {
            return new EncryptedString(value);
        }

        public static implicit operator string(EncryptedString e)
        {
            return e._value;
        }
    }
}
