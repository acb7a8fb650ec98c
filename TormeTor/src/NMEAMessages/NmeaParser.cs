/*
 * Turns one NMEA 0183 sentence ("$GPGGA,...*hh", a trailing CR or LF allowed) into the message
 * class that NmeaConstants maps its identifier to. A line that is not a sentence, or whose
 * identifier the table does not know, raises UnknownTypeException.
 */
using System;
using TormeTor.Constants;

namespace TormeTor.NMEAMessages
{
    public class NmeaParser
    {
        public NmeaBaseMessage Parse(string line)
        {
            var sentence = (line ?? string.Empty).Trim();
            if (!sentence.StartsWith("$"))
                throw new UnknownTypeException();

            var star = sentence.IndexOf('*');
            if (star >= 0)
                sentence = sentence.Substring(0, star);

            var fields = sentence.Substring(1).Split(',');
            var message = (NmeaBaseMessage)Activator.CreateInstance(NmeaConstants.GetClassType(fields[0]));
            message.Parse(fields);
            return message;
        }
    }

    public class UnknownTypeException : Exception
    {
        public UnknownTypeException() : base("Unknown NMEA message type")
        {
        }
    }
}
