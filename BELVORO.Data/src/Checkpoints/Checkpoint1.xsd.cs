/*
 * Picks one of up to ten preloaded schema validators from the protocol version, the stand type and
 * which wheel sides the XML text mentions, then validates the XML with it. Validate calls
 * SchemaTypeSelector, which also records the detected sides in WheelValidationResult, and then
 * copies the chosen validator's Error and Valid back out. LoadSchemas fills only the fields whose
 * schema file exists, so any of them can be null, and Validate then reports a missing schema
 * instead.
 */
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using BELVORO.Data.Enums;
using BELVORO.Data.Interfaces;

namespace BELVORO.Data.Checkpoints
{
    internal class CheckpointXsd
    {
        /// <summary>
        /// Each field stays null when its file is absent in LoadSchemas, and SchemaTypeSelector may
        /// return such a null.
        /// </summary>
        private SchemaValidation asanetwork12;
        private SchemaValidation plate12;
        private SchemaValidation left12;
        private SchemaValidation right12;
        private SchemaValidation asanetwork11;
        private SchemaValidation left11;
        private SchemaValidation right11;
        private SchemaValidation plate11;
        private SchemaValidation plate11Left;
        private SchemaValidation plate11Right;

        /// <summary>
        /// Set on every selector call, even when no schema is found, so it always reflects the last
        /// XML passed to Validate.
        /// </summary>
        public Wheels WheelValidationResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        /// Sucht das zur XML passende Schema und validiert die XML
        /// </summary>
        /// <param name="isOld">true, wenn die alte Version 1.1 ist, sonst false</param>
        /// <param name="isPlate">true, wenn die Diagnose über Prüfplatte geht, sonst false (Rolle)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Validate(bool isOld, bool isPlate, string xmlString)
        {
            SchemaValidation xsd = SchemaTypeSelector(isOld, isPlate, xmlString);

            // A null here means LoadSchemas found no file for this combination; the call returns
            // false, and WheelValidationResult is already set by then.
            if (xsd == null)
            {
                Error = $"XSD-Schema is missing?? isOld={isOld}, isPlate={isPlate}";
                return false;
            }

            xsd.Validate(xmlString);
            // Copied after each run so Error on this class mirrors the chosen validator's last
            // outcome, which is empty when the XML passed.
            Error = xsd.Error;
            return xsd.Valid;
        }

        public string Error
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        /// "livestream12left.xsd", "livestream12right.xsd", "livestream12plate.xsd", "livestream12.xsd", "livestream11.xsd", "livestream11left.xsd", "livestream11right.xsd", "livestream11plate.xsd", "livestream11plateleft.xsd", "livestream11plateright.xsd" werden in die Schemata geladen, falls vorhanden.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSchemas(string path)
        {
            // Rolle
            // V12
            string schemaPath = System.IO.Path.Combine(path, "livestream12left.xsd");
            // Only existing files are loaded; a missing one leaves its field unchanged rather than
            // failing. The file names equal the LiveStreamSchema constants.
            if (System.IO.File.Exists(schemaPath))
                left12 = new SchemaValidation(schemaPath);

            schemaPath = System.IO.Path.Combine(path, "livestream12right.xsd");
            if (System.IO.File.Exists(schemaPath))
                right12 = new SchemaValidation(schemaPath);

            // Plate
            schemaPath = System.IO.Path.Combine(path, "livestream12plate.xsd");
            if (System.IO.File.Exists(schemaPath))
                plate12 = new SchemaValidation(schemaPath);

            schemaPath = System.IO.Path.Combine(path, "livestream12.xsd");
            if (System.IO.File.Exists(schemaPath))
                asanetwork12 = new SchemaValidation(schemaPath);

            // V11
            schemaPath = System.IO.Path.Combine(path, "livestream11.xsd");
            if (System.IO.File.Exists(schemaPath))
                asanetwork11 = new SchemaValidation(schemaPath);

            // Rolle
            schemaPath = System.IO.Path.Combine(path, "livestream11left.xsd");
            if (System.IO.File.Exists(schemaPath))
                left11 = new SchemaValidation(schemaPath);

            schemaPath = System.IO.Path.Combine(path, "livestream11right.xsd");
            if (System.IO.File.Exists(schemaPath))
                right11 = new SchemaValidation(schemaPath);

            // Plate
            schemaPath = System.IO.Path.Combine(path, "livestream11plate.xsd");
            if (System.IO.File.Exists(schemaPath))
                plate11 = new SchemaValidation(schemaPath);

            schemaPath = System.IO.Path.Combine(path, "livestream11plateleft.xsd");
            if (System.IO.File.Exists(schemaPath))
                plate11Left = new SchemaValidation(schemaPath);

            schemaPath = System.IO.Path.Combine(path, "livestream11plateright.xsd");
            if (System.IO.File.Exists(schemaPath))
                plate11Right = new SchemaValidation(schemaPath);
        }
        
        /// <summary>
        /// Gibt die passende Schema-Validation-Instanz zurück abhängig von Old/Plate/Left/Right
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SchemaValidation SchemaTypeSelector(bool isOld, bool isPlate, string xmlString)
        {
            // These are ordinal, case-sensitive substring tests over the whole text, so the words
            // count wherever they appear, in a tag, attribute or value, while a capitalised Right
            // does not.
            var isRight = xmlString.Contains("right");
            var isLeft = xmlString.Contains("left");

            // Nur Teile mit right
            if (isRight && !isLeft)
            {
                WheelValidationResult = Wheels.Right;

                // For 1.2 one-sided streams isPlate is not consulted, so roller and plate stands
                // both get right12 here and left12 below.
                if (!isOld)
                {
                    return right12;
                }

                return isPlate ? plate11Right : right11;
            }

            // Nur Teile mit left
            if (isLeft && !isRight)
            {
                WheelValidationResult = Wheels.Left;

                if (!isOld)
                {
                    return left12;
                }

                return isPlate ? plate11Left : left11;
            }

            // Beide oder keine Seite
            WheelValidationResult = isLeft && isRight ? Wheels.Both : Wheels.None;

            if (isOld)
            {
                // V1.1
                return isPlate ? plate11 : asanetwork11;
            }

            // V1.2
            return isPlate ? plate12 : asanetwork12;
        }
    }
}
