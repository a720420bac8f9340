using System;
using System.Globalization;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// Values handed to a node's value change callback: a value read as text (ToString).
        /// </summary>
        public static class SdmPrimitives
        {
            public class Value
            {
                private object m_value;

                public Value(object value)
                {
                    m_value = value;
                }

                public override string ToString()
                {
                    return Convert.ToString(m_value, CultureInfo.InvariantCulture);
                }
            }

            public class SwitchValue : Value
            {
                public SwitchValue(byte value) : base(value)
                {
                }
            }
        }
    }
}
