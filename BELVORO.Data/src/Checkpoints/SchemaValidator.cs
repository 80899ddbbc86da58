/*
 * Checks live-stream XML text against one of up to ten XSD schemas, loaded once from a folder when
 * the object is constructed. ValidateSchema asks GetSchema for a validator. GetSchema picks it
 * from the implementation flag, the test-stand flag and whether the text contains "left" and/or
 * "right", and records the matching Wheels value as a side effect. The chosen validator's Validate
 * result and Error are passed back to the caller. A schema file that was absent leaves its field
 * null, and validation against it then fails with a message instead of an exception.
 */
using BELVORO.Data.Enums;
using System;
using System.IO;

namespace BELVORO.Data.Checkpoints
{
    internal class SchemaValidator
    {
        /// <summary>
        /// xsd - Schemas
        /// </summary>
        private SchemaValidation? m_SchemaValidation12;
        /// <summary>
        /// Each field holds the validator built from the file assigned to it in
        /// InitializeValidation (for example m_SchemaValidation11pl from
        /// livestream11plateleft.xsd). A field stays null when that file is missing.
        /// </summary>
        private SchemaValidation? m_SchemaValidation12p;
        private SchemaValidation? m_SchemaValidation12l;
        private SchemaValidation? m_SchemaValidation12r;

        private SchemaValidation? m_SchemaValidation11;
        private SchemaValidation? m_SchemaValidation11l;
        private SchemaValidation? m_SchemaValidation11r;

        private SchemaValidation? m_SchemaValidation11p;
        private SchemaValidation? m_SchemaValidation11pl;
        private SchemaValidation? m_SchemaValidation11pr;


        /// <summary>
        /// All schema files are loaded here, during construction, so later validations only select
        /// from what was found at this moment.
        /// </summary>
        public SchemaValidator(string? xsdPath)
        {
            Error = string.Empty;
            InitializeValidation(xsdPath);
        }

        /// <summary>
        /// Returns false both when the XML fails validation and when no schema was loaded for the
        /// selected combination. Error tells the two cases apart.
        /// </summary>
        public bool ValidateSchema(bool isOldImplementation, bool isPlateTestStand, string xml)
        {
            // Besides selecting a schema, this call overwrites Wheels, so Wheels describes the XML
            // passed most recently.
            var schemaValidation = GetSchema(isOldImplementation, isPlateTestStand, xml);
            if (schemaValidation != null)
            {
                schemaValidation.Validate(xml);
                Error = schemaValidation.Error;
                return schemaValidation.Valid;
            }
            // Reached when the selected schema file did not exist at construction time. Both flags
            // are written into the message so the missing combination can be identified.
            Error = $"XSD-Schema is missing?? isOld={isOldImplementation}, isPlate={isPlateTestStand}";
            return false;
        }

        /// <summary>
        /// Overwritten on every ValidateSchema call, either with the validator's error or with the
        /// missing-schema message.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Set only inside GetSchema. Until the first ValidateSchema call it keeps the enum's
        /// default value.
        /// </summary>
        public Wheels Wheels { get; private set; }

        /// <summary>
        /// Each of the ten files is checked on its own with File.Exists. A missing file is skipped
        /// silently, and the gap shows up only when a validation selects that schema.
        /// </summary>
        private void InitializeValidation(string? path)
        {
            var file = Path.Combine(path, "livestream11.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation11 = new SchemaValidation(file);
            }

            file = Path.Combine(path, "livestream11left.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation11l = new SchemaValidation(file);
            }

            file = Path.Combine(path, "livestream11right.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation11r = new SchemaValidation(file);
            }

            file = Path.Combine(path, "livestream11plate.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation11p = new SchemaValidation(file);
            }

            file = Path.Combine(path, "livestream11plateleft.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation11pl = new SchemaValidation(file);
            }

            file = Path.Combine(path, "livestream11plateright.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation11pr = new SchemaValidation(file);
            }
            file = Path.Combine(path, "livestream12.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation12 = new SchemaValidation(file);
            }
            file = Path.Combine(path, "livestream12plate.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation12p = new SchemaValidation(file);
            }
            file = Path.Combine(path, "livestream12left.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation12l = new SchemaValidation(file);
            }
            file = Path.Combine(path, "livestream12right.xsd");
            if (File.Exists(file))
            {
                m_SchemaValidation12r = new SchemaValidation(file);
            }
        }

        /// <summary>
        /// Example: XML containing "left" but not "right", with isOldImplementation and
        /// isPlateTestStand both true, sets Wheels.Left and returns the validator from
        /// livestream11plateleft.xsd.
        /// </summary>
        private SchemaValidation? GetSchema(bool isOldImplementation, bool isPlateTestStand, string xml)
        {
            // string.Contains is an ordinal, case-sensitive substring search over the whole text,
            // so "right" or "left" anywhere in the XML counts, including inside other words or
            // values.
            var right = xml.Contains("right");
            var left = xml.Contains("left");

            // True when both words occur (Wheels.Both) or neither occurs (Wheels.None). Both cases
            // use the same combined schema.
            if (right == left)
            {
                Wheels = right ? Wheels.Both : Wheels.None;
                if (isOldImplementation)
                {
                    if (isPlateTestStand)
                    {
                        return m_SchemaValidation11p;
                    }
                    else
                    {
                        return m_SchemaValidation11;
                    }
                }
                else
                {
                    if (isPlateTestStand)
                    {
                        return m_SchemaValidation12p;
                    }
                    else
                    {
                        return m_SchemaValidation12;
                    }
                }


            }
            else if (right)
            {
                Wheels = Wheels.Right;
                if (isOldImplementation)
                {
                    if (isPlateTestStand)
                    {
                        return m_SchemaValidation11pr;
                    }
                    else
                    {
                        return m_SchemaValidation11r;
                    }
                }
                else
                {
                    // For the newer implementation, a one-sided stream uses the 12 left/right
                    // schema whether or not isPlateTestStand is set.
                    return m_SchemaValidation12r;
                }
            }
            else
            {
                Wheels = Wheels.Left;
                if (isOldImplementation)
                {
                    if (isPlateTestStand)
                    {
                        return m_SchemaValidation11pl;
                    }
                    else
                    {
                        return m_SchemaValidation11l;
                    }
                }
                else
                {
                    return m_SchemaValidation12l;
                }
            }
        }
    }
}
