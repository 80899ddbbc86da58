/*
 * Validates one XML string per call against an optional schema and leaves the outcome in Valid and
 * Error. Validate resets both before each run, then sets them again from a parse exception or from
 * the validation events that XmlDocument raises.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;
using BELVORO.Data.Interfaces;

namespace BELVORO.Data.Checkpoints
{
    public class SchemaValidation
    {
        private readonly XmlSchema schema;

        /// <summary>
        /// Prüft, ob der Datenstrom (xmlString) gültig ist
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Validate(string xmlString)
        {
            // Any exception, such as malformed XML thrown by LoadXml, ends in the catch block, so
            // Validate never throws and callers read the result from Valid and Error.
            try
            {
                Error = string.Empty;
                Valid = true;

                XmlDocument doc;

                doc = new XmlDocument();
                doc.LoadXml(xmlString);

                if (schema != null)
                {
                    doc.Schemas.Add(schema);
                }

                doc.Validate(ValidationEventHandler); // raises ValidationEventHandler on each validation failure
            }
            catch(Exception e)
            {
                Error = e.Message;
                Valid = false;
            }
        }

        public bool Valid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        /// Text der letzten Schema-Validation-Exception
        /// </summary>
        public string Error
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidationEventHandler(object? sender, ValidationEventArgs e)
        {
            // Because a handler is passed, failures arrive as events instead of exceptions. Each
            // one clears Valid, but only error-severity ones overwrite Error, so the last error
            // text wins.
            if (e.Severity == XmlSeverityType.Error)
            {
                Error = e.Message;
            }

            Valid = false;
        }
    }
}
