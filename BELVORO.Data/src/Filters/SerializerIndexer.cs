/*
 * Picks one of ten schema validators from two shape flags and from whether the JSON text contains
 * "Wheels" or "Provider", then validates the JSON against it. InvokeIndexer calls SelectSchema,
 * which records the detected Wheels value as a side effect, so LoginIndexer reports the result of
 * the latest call. LoadSchemas reads the schemas from files under a directory, and any whose file
 * is absent stays unset; InvokeIndexer treats a null schema as failure.
 */
using System.IO;

using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;

namespace BELVORO.Data.Filters;

internal class SerializerIndexer
{
	private SchemaValidation defaultSchema;
	private SchemaValidation defaultListSchema;
	private SchemaValidation leftSchema;
	private SchemaValidation rightSchema;
	private SchemaValidation defaultArraySchema;
	private SchemaValidation leftArraySchema;
	private SchemaValidation rightArraySchema;
	private SchemaValidation defaultArrayListSchema;
	private SchemaValidation leftArrayListSchema;
	private SchemaValidation rightArrayListSchema;
	private Wheels product;
	private string error;


	/// <summary>
	/// Holds the value chosen by the latest SelectSchema run; before any InvokeIndexer call it is
	/// the enum's default.
	/// </summary>
	public Wheels LoginIndexer()
	{
		return product;
	}


	private void SetProduct(Wheels value)
	{
		product = value;
	}

	/// <summary>
	/// Returns false either when the selected schema is null or when validation fails, and replaces
	/// Error on every call.
	/// </summary>
	public bool InvokeIndexer(bool productIsArray, bool modelIsList, string json)
	{
		SchemaValidation schema = SelectSchema(productIsArray, modelIsList, json);
		if (schema == null)
		{
			Error = $"Required annotations schema file not found: Product is JArray: {productIsArray}, Model is List<>: {modelIsList}";
			return false;
		}

		schema.Validate(json);
		// Error and Valid are read only after Validate has run on this json.
		Error = schema.Error;
		return schema.Valid;
	}

	public string Error
	{
		get
		{
			return error;
		}
		private set
		{
			error = value;
		}
	}

	/// <summary>
	/// Each file is optional; a missing file leaves its field as it was rather than clearing it.
	/// </summary>
	private void LoadSchemas(string directory)
	{
		var path = Path.Combine(directory, "Generic/Errors.json");
		if (File.Exists(path))
		{
			defaultArraySchema = new(path);
		}

		path = Path.Combine(directory, "Index.json");
		if (File.Exists(path))
		{
			leftArraySchema = new(path);
		}

		path = Path.Combine(directory, "Generic/Missing.json");
		if (File.Exists(path))
		{
			rightArraySchema = new(path);
		}

		path = Path.Combine(directory, "Members.json");
		if (File.Exists(path))
		{
			defaultArrayListSchema = new(path);
		}

		path = Path.Combine(directory, "Generic/Annotation.json");
		if (File.Exists(path))
		{
			leftArrayListSchema = new(path);
		}

		path = Path.Combine(directory, "Key/Value/Models.json");
		if (File.Exists(path))
		{
			rightArrayListSchema = new(path);
		}

		path = Path.Combine(directory, "Transform/Results.json");
		if (File.Exists(path))
		{
			defaultSchema = new(path);
		}

		path = Path.Combine(directory, "Enumerable/Value.json");
		if (File.Exists(path))
		{
			defaultListSchema = new(path);
		}

		path = Path.Combine(directory, "Abstraction/Missing.json");
		if (File.Exists(path))
		{
			leftSchema = new(path);
		}

		path = Path.Combine(directory, "Global.json");
		if (File.Exists(path))
		{
			rightSchema = new(path);
		}
	}

	private SchemaValidation SelectSchema(bool productIsArray, bool modelIsList, string json)
	{
		// Plain substring checks, so a match anywhere counts, even inside a value; {"Wheels":1}
		// takes the Right branch.
		bool hasWheels = json.Contains("Wheels");
		bool hasProvider = json.Contains("Provider");

		if (hasWheels && !hasProvider)
		{
			SetProduct(Wheels.Right);
			if (!productIsArray)
			{
				return rightSchema;
			}

			if (!modelIsList)
			{
				return rightArraySchema;
			}

			return rightArrayListSchema;
		}

		if (!hasWheels && hasProvider)
		{
			SetProduct(Wheels.Left);
			if (!productIsArray)
			{
				return leftSchema;
			}

			if (!modelIsList)
			{
				return leftArraySchema;
			}

			return leftArrayListSchema;
		}

		// Reached when both words or neither appear; here modelIsList matters even when
		// productIsArray is false, so (false, true) yields defaultListSchema.
		SetProduct(hasWheels && hasProvider ? Wheels.Both : Wheels.None);
		if (!productIsArray)
		{
			if (modelIsList)
			{
				return defaultListSchema;
			}

			return defaultSchema;
		}

		if (modelIsList)
		{
			return defaultArrayListSchema;
		}

		return defaultArraySchema;
	}
}
