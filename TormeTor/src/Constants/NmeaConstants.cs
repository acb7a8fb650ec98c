/*
 * Maps NMEA sentence identifiers such as GPGGA to their message classes. GetClassType looks an
 * identifier up and throws for any it doesn't know.
 */
#region

using System;
using System.Collections.Generic;
using TormeTor.NMEAMessages;

#endregion

namespace TormeTor.Constants
{
    /// <summary>
    ///     Class to encapsulate the Nmea message codes
    /// </summary>
    public static class NmeaConstants
    {
        private static readonly Dictionary<string, Type> TypeDictionary =
            new Dictionary<string, Type>
            {
                {"GPGGA", typeof(GpggaMessage)},
                {"GPRMC", typeof(GprmcMessage)},
                {"GPVTG", typeof(GpvtgMessage)},
                {"GPGSA", typeof(GpgsaMessage)},
                {"GPTXT", typeof(GptxtMessage)},
                {"GPGSV", typeof(GpgsvMessage)},
                {"GPGLL", typeof(GpgllMessage)}
            };

        #region Methods

        public static Type GetClassType(string typeName)
        {
            // Keys are compared exactly and case-sensitively, so "gpgga" counts as unknown. A null
            // typeName makes TryGetValue throw ArgumentNullException before the check.
            TypeDictionary.TryGetValue(typeName, out var classType);
            if (classType == null) throw new UnknownTypeException();

            return classType;
        }

        #endregion
    }
}
