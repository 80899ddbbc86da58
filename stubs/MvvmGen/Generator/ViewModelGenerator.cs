// Stand-in for the MvvmGen source generator. For each partial class marked [ViewModel] it writes
// the base class, the constructor for the [Inject] types, the [Property] and model properties and
// the [Command] properties, as described by the attributes in the MvvmGen runtime library.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace MvvmGen.Generator
{
    [Generator(LanguageNames.CSharp)]
    public sealed class ViewModelGenerator : IIncrementalGenerator
    {
        private const string Ns = "MvvmGen";

        private static readonly SymbolDisplayFormat TypeFormat = SymbolDisplayFormat.FullyQualifiedFormat
            .AddMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.IncludeNullableReferenceTypeModifier);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var classes = context.SyntaxProvider.ForAttributeWithMetadataName(
                Ns + ".ViewModelAttribute",
                static (node, _) => node is ClassDeclarationSyntax,
                static (ctx, _) => ctx.TargetSymbol is INamedTypeSymbol type ? Generate(type, ctx.Attributes[0]) : null);

            context.RegisterSourceOutput(classes.Where(static s => s != null), static (spc, s) => spc.AddSource(s!.HintName, s.Source));
        }

        private sealed class GeneratedSource : System.IEquatable<GeneratedSource>
        {
            public GeneratedSource(string hintName, string source) { HintName = hintName; Source = source; }
            public string HintName { get; }
            public string Source { get; }
            public bool Equals(GeneratedSource? other) => other != null && other.HintName == HintName && other.Source == Source;
            public override bool Equals(object? obj) => Equals(obj as GeneratedSource);
            public override int GetHashCode() => HintName.GetHashCode() ^ Source.GetHashCode();
        }

        private sealed class Command
        {
            public string Name = "";
            public string Field = "";
            public string Execute = "";
            public bool Awaitable;
            public string? CanExecute;
            public bool Generate;
        }

        private static GeneratedSource? Generate(INamedTypeSymbol type, AttributeData viewModelAttribute)
        {
            // A partial declaration can only be added to classes (and containing types) declared partial.
            for (var t = type; t != null; t = t.ContainingType)
            {
                if (!IsPartial(t)) return null;
            }

            var declared = new HashSet<string>(type.GetMembers().Where(m => !m.IsImplicitlyDeclared).Select(m => m.Name));
            var generated = new HashSet<string>();
            bool Claim(string name) => !declared.Contains(name) && generated.Add(name);

            var body = new StringBuilder();

            // [Command] methods, and the properties whose change re-evaluates them.
            var commands = new List<Command>();
            foreach (var method in type.GetMembers().OfType<IMethodSymbol>())
            {
                var attr = Find(method, "CommandAttribute");
                if (attr == null) continue;
                var canExecute = Named(attr, "CanExecuteMethod") as string;
                commands.Add(new Command
                {
                    Name = method.Name + "Command",
                    Field = "__" + Camel(method.Name) + "Command",
                    Execute = method.Name,
                    Awaitable = !method.ReturnsVoid,
                    CanExecute = string.IsNullOrEmpty(canExecute) ? null : canExecute,
                });
            }
            foreach (var c in commands) c.Generate = Claim(c.Name);

            var invalidates = new Dictionary<string, List<string>>();
            foreach (var method in type.GetMembers().OfType<IMethodSymbol>())
            {
                var uses = commands.Where(c => c.CanExecute == method.Name).ToList();
                if (uses.Count == 0) continue;
                foreach (var attr in method.GetAttributes().Where(a => Is(a, "CommandInvalidateAttribute")))
                {
                    foreach (var arg in attr.ConstructorArguments)
                    {
                        var names = arg.Kind == TypedConstantKind.Array ? arg.Values.Select(v => v.Value as string) : new[] { arg.Value as string };
                        foreach (var property in names.Where(n => !string.IsNullOrEmpty(n)))
                        {
                            if (!invalidates.TryGetValue(property!, out var list)) invalidates[property!] = list = new List<string>();
                            foreach (var c in uses)
                            {
                                if (!list.Contains(c.Name)) list.Add(c.Name);
                            }
                        }
                    }
                }
            }

            void AppendInvalidate(string property, string indent)
            {
                if (!invalidates.TryGetValue(property, out var list)) return;
                foreach (var name in list)
                {
                    body.Append(indent).Append("this.").Append(name).AppendLine("?.RaiseCanExecuteChanged();");
                }
            }

            // Constructor for the [Inject] types, in attribute order.
            var parameters = new List<(string Type, string Parameter, string Property)>();
            var injected = new StringBuilder();
            string? aggregatorParameter = null;
            foreach (var attr in type.GetAttributes().Where(a => Is(a, "InjectAttribute")))
            {
                if (attr.ConstructorArguments.Length == 0 || !(attr.ConstructorArguments[0].Value is ITypeSymbol injectType)) continue;
                var propertyName = Named(attr, "PropertyName") as string;
                if (string.IsNullOrEmpty(propertyName)) propertyName = DefaultPropertyName(injectType);
                var parameter = Identifier(Camel(propertyName!));
                while (parameters.Any(p => p.Parameter == parameter)) parameter += "_";
                var typeName = injectType.ToDisplayString(TypeFormat);
                parameters.Add((typeName, parameter, propertyName!));
                if (injectType.ToDisplayString() == Ns + ".Events.IEventAggregator") aggregatorParameter ??= parameter;

                if (Claim(propertyName!))
                {
                    var access = (Named(attr, "PropertyAccessModifier") as int?) switch
                    {
                        0 => "public",
                        2 => "internal",
                        3 => "private",
                        _ => "protected",
                    };
                    var setter = access == "private" ? "set;" : "private set;";
                    injected.Append("        ").Append(access).Append(' ').Append(typeName).Append(' ').Append(propertyName)
                        .Append(" { get; ").Append(setter).AppendLine(" } = default!;").AppendLine();
                }
            }

            var hasConstructor = type.InstanceConstructors.Any(c => !c.IsImplicitlyDeclared);
            if (!hasConstructor)
            {
                body.Append("        public ").Append(type.Name).Append('(')
                    .Append(string.Join(", ", parameters.Select(p => p.Type + " " + p.Parameter))).AppendLine(")")
                    .AppendLine("        {");
                foreach (var p in parameters)
                {
                    body.Append("            this.").Append(p.Property).Append(" = ").Append(p.Parameter).AppendLine(";");
                }
                foreach (var c in commands.Where(c => c.Generate))
                {
                    body.Append("            this.").Append(c.Field).Append(" = ").Append(NewCommand(c)).AppendLine(";");
                }
                var subscriber = type.AllInterfaces.Any(i => i.Name == "IEventSubscriber" && i.ContainingNamespace.ToDisplayString() == Ns + ".Events");
                if (subscriber && aggregatorParameter != null)
                {
                    body.Append("            ").Append(aggregatorParameter).AppendLine(".RegisterSubscriber(this);");
                }
                body.AppendLine("            this.OnInitialize();")
                    .AppendLine("        }")
                    .AppendLine();
            }

            // Declared so that classes without an implementation still compile.
            var ownInitialize = type.GetMembers("OnInitialize").OfType<IMethodSymbol>()
                .Any(m => m.Parameters.Length == 0 && !m.DeclaringSyntaxReferences.Any(r =>
                    r.GetSyntax() is MethodDeclarationSyntax s && s.Modifiers.Any(SyntaxKind.PartialKeyword)));
            if (!ownInitialize)
            {
                body.AppendLine("        partial void OnInitialize();").AppendLine();
            }

            body.Append(injected);

            // [Property] fields.
            foreach (var field in type.GetMembers().OfType<IFieldSymbol>())
            {
                if (Find(field, "PropertyAttribute") == null) continue;
                var name = PropertyName(field.Name);
                if (name.Length == 0 || name == field.Name || !Claim(name)) continue;
                var fieldName = Identifier(field.Name);
                var typeName = field.Type.ToDisplayString(TypeFormat);
                body.Append("        public ").Append(typeName).Append(' ').AppendLine(name)
                    .AppendLine("        {")
                    .Append("            get => this.").Append(fieldName).AppendLine(";")
                    .AppendLine("            set")
                    .AppendLine("            {")
                    .Append("                if (!global::System.Collections.Generic.EqualityComparer<").Append(typeName)
                    .Append(">.Default.Equals(this.").Append(fieldName).AppendLine(", value))")
                    .AppendLine("                {")
                    .Append("                    this.").Append(fieldName).AppendLine(" = value;")
                    .Append("                    this.OnPropertyChanged(\"").Append(name).AppendLine("\");");
                foreach (var attr in field.GetAttributes().Where(a => Is(a, "PropertyCallMethodAttribute")))
                {
                    if (attr.ConstructorArguments.Length == 0 || !(attr.ConstructorArguments[0].Value is string method)) continue;
                    body.Append("                    this.").Append(method).Append('(').Append(Named(attr, "MethodArgs") as string ?? "").AppendLine(");");
                }
                AppendInvalidate(name, "                    ");
                body.AppendLine("                }")
                    .AppendLine("            }")
                    .AppendLine("        }")
                    .AppendLine();
            }

            // [Command] properties.
            foreach (var c in commands.Where(c => c.Generate))
            {
                body.Append("        private global::MvvmGen.Commands.IDelegateCommand? ").Append(c.Field).AppendLine(";").AppendLine()
                    .Append("        public global::MvvmGen.Commands.IDelegateCommand ").Append(c.Name)
                    .Append(" => this.").Append(c.Field).Append(" ??= ").Append(NewCommand(c)).AppendLine(";").AppendLine();
            }

            // ModelType: a Model property and a wrapper per public read/write property of the model.
            var modelType = (viewModelAttribute.ConstructorArguments.Length > 0 ? viewModelAttribute.ConstructorArguments[0].Value : null) as ITypeSymbol
                ?? Named(viewModelAttribute, "ModelType") as ITypeSymbol;
            if (modelType != null)
            {
                var modelName = modelType.ToDisplayString(TypeFormat);
                var wrapped = new List<IPropertySymbol>();
                for (var t = modelType; t != null && t.SpecialType != SpecialType.System_Object; t = t.BaseType)
                {
                    foreach (var p in t.GetMembers().OfType<IPropertySymbol>())
                    {
                        if (p.IsStatic || p.IsIndexer || p.DeclaredAccessibility != Accessibility.Public) continue;
                        if (p.GetMethod?.DeclaredAccessibility != Accessibility.Public) continue;
                        if (p.SetMethod == null || p.SetMethod.IsInitOnly || p.SetMethod.DeclaredAccessibility != Accessibility.Public) continue;
                        if (p.Name == "Model" || wrapped.Any(w => w.Name == p.Name) || declared.Contains(p.Name) || generated.Contains(p.Name)) continue;
                        wrapped.Add(p);
                    }
                }
                foreach (var p in wrapped) generated.Add(p.Name);

                if (Claim("Model"))
                {
                    body.Append("        private ").Append(modelName).AppendLine(" __model = default!;").AppendLine()
                        .Append("        public ").Append(modelName).AppendLine(" Model")
                        .AppendLine("        {")
                        .AppendLine("            get => this.__model;")
                        .AppendLine("            set")
                        .AppendLine("            {")
                        .AppendLine("                this.__model = value;")
                        .AppendLine("                this.OnPropertyChanged(\"Model\");");
                    foreach (var p in wrapped)
                    {
                        body.Append("                this.OnPropertyChanged(\"").Append(p.Name).AppendLine("\");");
                    }
                    var all = wrapped.SelectMany(p => invalidates.TryGetValue(p.Name, out var l) ? l : new List<string>()).Distinct();
                    foreach (var name in all)
                    {
                        body.Append("                this.").Append(name).AppendLine("?.RaiseCanExecuteChanged();");
                    }
                    body.AppendLine("            }")
                        .AppendLine("        }")
                        .AppendLine();
                }

                foreach (var p in wrapped)
                {
                    var typeName = p.Type.ToDisplayString(TypeFormat);
                    body.Append("        public ").Append(typeName).Append(' ').AppendLine(p.Name)
                        .AppendLine("        {")
                        .Append("            get => this.Model.").Append(p.Name).AppendLine(";")
                        .AppendLine("            set")
                        .AppendLine("            {")
                        .Append("                if (!global::System.Collections.Generic.EqualityComparer<").Append(typeName)
                        .Append(">.Default.Equals(this.Model.").Append(p.Name).AppendLine(", value))")
                        .AppendLine("                {")
                        .Append("                    this.Model.").Append(p.Name).AppendLine(" = value;")
                        .Append("                    this.OnPropertyChanged(\"").Append(p.Name).AppendLine("\");");
                    AppendInvalidate(p.Name, "                    ");
                    body.AppendLine("                }")
                        .AppendLine("            }")
                        .AppendLine("        }")
                        .AppendLine();
                }
            }

            return new GeneratedSource(HintName(type), Wrap(type, body.ToString().TrimEnd()));
        }

        private static string NewCommand(Command c)
        {
            // A returned task is discarded, as an async void method's would be.
            var text = "new global::MvvmGen.Commands.DelegateCommand("
                + (c.Awaitable ? "p => { _ = this." + c.Execute + "(); }" : "_ => this." + c.Execute + "()");
            if (c.CanExecute != null) text += ", _ => this." + c.CanExecute + "()";
            return text + ")";
        }

        // Puts the members into the partial class, its containing types and its namespace.
        private static string Wrap(INamedTypeSymbol type, string members)
        {
            var containers = new List<INamedTypeSymbol>();
            for (var t = type.ContainingType; t != null; t = t.ContainingType) containers.Insert(0, t);

            var sb = new StringBuilder();
            sb.AppendLine("// <auto-generated/>").AppendLine("#nullable enable").AppendLine();
            var indent = "";
            var ns = type.ContainingNamespace;
            if (ns != null && !ns.IsGlobalNamespace)
            {
                sb.Append("namespace ").AppendLine(ns.ToDisplayString()).AppendLine("{");
                indent = "    ";
            }
            foreach (var c in containers)
            {
                sb.Append(indent).Append("partial ").Append(Keyword(c)).Append(' ').AppendLine(NameWithTypeParameters(c))
                    .Append(indent).AppendLine("{");
                indent += "    ";
            }

            var baseClass = type.BaseType == null || type.BaseType.SpecialType == SpecialType.System_Object
                ? " : global::MvvmGen.ViewModels.ViewModelBase"
                : "";
            sb.Append(indent).Append("partial class ").Append(NameWithTypeParameters(type)).AppendLine(baseClass)
                .Append(indent).AppendLine("{");
            foreach (var line in members.Split('\n'))
            {
                var text = line.TrimEnd('\r');
                if (text.Length > 0) sb.Append(indent).Append(text.Substring(4));
                sb.AppendLine();
            }
            sb.Append(indent).AppendLine("}");

            for (var i = containers.Count; i > 0; i--)
            {
                indent = indent.Substring(4);
                sb.Append(indent).AppendLine("}");
            }
            if (ns != null && !ns.IsGlobalNamespace) sb.AppendLine("}");
            return sb.ToString();
        }

        private static string Keyword(INamedTypeSymbol t)
        {
            if (t.TypeKind == TypeKind.Interface) return "interface";
            if (t.TypeKind == TypeKind.Struct) return t.IsRecord ? "record struct" : "struct";
            return t.IsRecord ? "record" : "class";
        }

        private static string NameWithTypeParameters(INamedTypeSymbol t)
            => t.TypeParameters.Length == 0 ? t.Name : t.Name + "<" + string.Join(", ", t.TypeParameters.Select(p => p.Name)) + ">";

        private static string HintName(INamedTypeSymbol type)
        {
            var name = type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat).Replace("global::", "");
            var sb = new StringBuilder();
            foreach (var ch in name) sb.Append(char.IsLetterOrDigit(ch) || ch == '.' || ch == '_' ? ch : '_');
            return sb + ".g.cs";
        }

        private static bool IsPartial(INamedTypeSymbol t)
            => t.DeclaringSyntaxReferences.Length > 0 && t.DeclaringSyntaxReferences.All(r =>
                r.GetSyntax() is TypeDeclarationSyntax s && s.Modifiers.Any(SyntaxKind.PartialKeyword));

        private static bool Is(AttributeData a, string name)
            => a.AttributeClass?.Name == name && a.AttributeClass.ContainingNamespace?.ToDisplayString() == Ns;

        private static AttributeData? Find(ISymbol symbol, string name) => symbol.GetAttributes().FirstOrDefault(a => Is(a, name));

        private static object? Named(AttributeData a, string name)
        {
            foreach (var arg in a.NamedArguments)
            {
                if (arg.Key == name) return arg.Value.Value;
            }
            return null;
        }

        // ILogger<X> -> Logger, IEventAggregator -> EventAggregator, Settings -> Settings.
        private static string DefaultPropertyName(ITypeSymbol type)
        {
            var name = type.Name;
            if (type.TypeKind == TypeKind.Interface && name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1])) name = name.Substring(1);
            return name;
        }

        // _field, m_field and field -> Field.
        private static string PropertyName(string field)
        {
            var name = field.StartsWith("m_") ? field.Substring(2) : field.TrimStart('_');
            return name.Length == 0 ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        private static string Camel(string name) => name.Length == 0 ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);

        private static string Identifier(string name)
            => SyntaxFacts.GetKeywordKind(name) != SyntaxKind.None ? "@" + name : name;
    }
}
