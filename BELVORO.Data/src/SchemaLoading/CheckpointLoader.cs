using System.IO;
using System.Runtime.CompilerServices;
using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;

namespace SchemaLoading
{
	/// <summary>
	/// Pool of XSD Schema definitions
	/// </summary>
	internal class CheckpointLoader
	{
		private SchemaValidation schema12;
		private SchemaValidation schema12Plate;
		private SchemaValidation schema12Left;
		private SchemaValidation schema12Right;
		private SchemaValidation schema11;
		private SchemaValidation schema11Left;
		private SchemaValidation schema11Right;
		private SchemaValidation schema11Plate;
		private SchemaValidation schema11PlateLeft;
		private SchemaValidation schema11PlateRight;
		private Wheels wheel;

		/// <summary>
		/// Wheel
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Wheels GetWheels()
		{
			return wheel;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetWheels(Wheels value)
		{
			wheel = value;
		}

		/// <summary>
		/// Validates against the XML schema
		/// </summary>
		/// <param name="isOld">True if old version</param>
		/// <param name="isPlate">True if the Wheel Dimaeter is given</param>
		/// <param name="xmlContent">Content to validate</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ValidateSide(bool isOld, bool isPlate, string xmlContent)
		{
			// Select schema
			SchemaValidation p = SelectSchema(isOld, isPlate, xmlContent);

			// Validate using the new XSD schema
			if (p == null) {
				Error = $"XSD-Schema is missing?? isOld={isOld}, isPlate={isPlate}";
				return false;
			}

			// Validate, return result from validation
			p.Validate(xmlContent);
			Error = p.Error;
			return p.Valid;
		}

		/// <summary>
		/// Error text if the document is not valid
		/// </summary>
		public string Error { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		/// <summary>
		/// Load XSD files from path
		/// </summary>
		/// <param name="xsdPath"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void LoadFiles(string xsdPath)
		{
			string xsdName = Path.Combine(xsdPath, "livestream11.xsd");
			if (File.Exists(xsdName))
				schema11 = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream11left.xsd");
			if (File.Exists(xsdName))
				schema11Left = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream11right.xsd");
			if (File.Exists(xsdName))
				schema11Right = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream11plate.xsd");
			if (File.Exists(xsdName))
				schema11Plate = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream11plateleft.xsd");
			if (File.Exists(xsdName))
				schema11PlateLeft = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream11plateright.xsd");
			if (File.Exists(xsdName))
				schema11PlateRight = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream12.xsd");
			if (File.Exists(xsdName))
				schema12 = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream12plate.xsd");
			if (File.Exists(xsdName))
				schema12Plate = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream12left.xsd");
			if (File.Exists(xsdName))
				schema12Left = new SchemaValidation(xsdName);

			xsdName = Path.Combine(xsdPath, "livestream12right.xsd");
			if (File.Exists(xsdName))
				schema12Right = new SchemaValidation(xsdName);
		}

		/// <summary>
		/// Select Schema from both used/new, and left/right/plate criteria
		/// </summary>
		/// <param name="isOld">True for old version</param>
		/// <param name="isPlate">True if diemtion wheel is included in file</param>
		/// <param name="xmlFileContent">Content to decide if it's left or right</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private SchemaValidation SelectSchema(bool isOld, bool isPlate, string xmlFileContent)
		{
			bool isRight = xmlFileContent.Contains("right");
			bool isLeft = xmlFileContent.Contains("left");

			if (isRight && !isLeft) {
				SetWheels(Wheels.Right);
				if (!isOld)
					return schema12Right;
				return isPlate ? schema11PlateRight : schema11Right;
			}

			if (isLeft && !isRight) {
				SetWheels(Wheels.Left);
				if (!isOld)
					return schema12Left;
				return isPlate ? schema11PlateLeft : schema11Left;
			}

			// Set what wheel(s) we've found
			SetWheels(isLeft && isRight ? Wheels.Both : Wheels.Unknown);

			// Select between new or used XSD file version
			if (!isOld)
				return isPlate ? schema12Plate : schema12;
			return isPlate ? schema11Plate : schema11;
		}
	}
}
