using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;

namespace BELVORO.Data.Checkpoints
{
	/// <summary>
	/// Validates XML against an XML schema.
	/// </summary>
	public partial class SchemaValidation
	{
		private readonly XmlSchema xml;

		/// <summary>
		/// Loads the XSD schema from the given file
		/// </summary>
		public SchemaValidation(string xsdFile)
		{
			using var reader = XmlReader.Create(xsdFile);
			xml = XmlSchema.Read(reader, null);
		}

		/// <summary>
		/// Validates the given document
		/// </summary>
		/// <param name="xmlContent">XML content to validate</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Validate(string xmlContent)
		{
			XmlDocument doc = null;

			try {
				Error = string.Empty;      // No errors yet
				Valid = true;

				// Load document
				doc = new XmlDocument();
				doc.LoadXml(xmlContent);

				// Add the XSD schema to the collection and validate the XML document
				if (this.xml != null) {
					doc.Schemas.Add(this.xml);
				}

				// Validate document agains schema
				doc.Validate(doc_ValidationEventHandler);
			} catch (Exception ex) {
				// Pass error message to host, not valid
				Error = ex.Message;
				Valid = false;
			}
		}

		/// <summary>
		/// Indicates if the document has been validated as valid
		/// </summary>
		public bool Valid { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; } = false;

		/// <summary>
		/// Error text if the document is not valid
		/// </summary>
		public string Error { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; } = "";

		/// <summary>
		/// Indicate if there's an error when validating the document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arguments"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void doc_ValidationEventHandler(object sender, ValidationEventArgs arguments)
		{
			// Pass error message to host
			if (arguments.Severity == XmlSeverityType.Error) {
				Error = arguments.Message;
			}

			Valid = false;
		}
	}
}
