namespace BELVORO.Factories;

/// <param name="instance">The instance of the factory or creator object.</param>
/// <param name="value">The object passed to the factory.</param>
internal delegate void StrategyItemFactory(object instance, object value);
